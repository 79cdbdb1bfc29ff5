/*
 * Holds a level's layout (player start, field and hole polygons, enemies, bonuses, acids,
 * teleports and level settings) and moves it between the live scene and XML. Load reads XML text
 * either from bundled resources or from a custom-levels folder, deserializes it into a separate
 * LevelMap and copies that object's contents into this one. Save first snapshots the scene through
 * setFromManager, which reads the ObjectsManager's path containers and its child groups, and then
 * writes this object as UTF-8 XML. Both Load and Save log any exception and return false.
 */
using System.IO;
using System;
using System.Xml.Serialization;
using System.Xml;
using System.Text;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One linked pair of gates: the pair's colour and the positions of both gates.
/// </summary>
[Serializable]
public class TeleportInfo
{
	public enum TeleportColor {Blue, Red, Green};

	public TeleportColor teleportColor;
	public Vector2 FirstGatePosition;
	public Vector2 SecondGatePosition;
}

[Serializable]
public class LevelMap
{
	public Vector2 playerPosition;
	
	public LevelInfo			info = new LevelInfo();
	/// <summary>
	/// Each inner list holds one polygon's vertex positions in path order, as built by
	/// ExtractPathCoords.
	/// </summary>
	public List<List<Vector2>>	fieldPaths	= new List<List<Vector2>>();
	public List<List<Vector2>>	holePaths	= new List<List<Vector2>>();
	
	public List<EnemyInfo> 		enemies 	= new List<EnemyInfo>();
	public List<BonusInfo>		bonuses		= new List<BonusInfo>();
	public List<AcidInfo>		acids		= new List<AcidInfo>();
	public List<TeleportInfo>	teleports	= new List<TeleportInfo>();

	/// <summary>
	/// XmlSerializer needs this public parameterless constructor to create instances while reading.
	/// </summary>
	public LevelMap ()
	{
	}

	/// <summary>
	/// Treats the level as a bundled main level.
	/// </summary>
	public bool Load(string levelName, ObjectsManager manager)
	{
		return Load(levelName, manager, true);
	}

	/// <summary>
	/// When isMainLevel is true the text comes from the Resources asset "Levels/&lt;name&gt;";
	/// otherwise it comes from &lt;dataPath&gt;/custlvls/&lt;name&gt;.xml. A missing resource makes
	/// text null, and the resulting exception is caught below, so the method returns false.
	/// </summary>
	public bool Load(string levelName, ObjectsManager manager, bool isMainLevel)
	{
		try
		{
				string levelMapString = string.Empty;
				
				if (isMainLevel == true) {
						TextAsset text = (TextAsset)Resources.Load ("Levels/" + levelName);
						levelMapString = text.text;
				} else {
						StreamReader reader = File.OpenText (Application.dataPath + Path.DirectorySeparatorChar + "custlvls" + Path.DirectorySeparatorChar + levelName + ".xml");
						levelMapString = reader.ReadToEnd ();
						reader.Close ();
				}

				// The XML is read into a separate instance, so if parsing throws, none of this
				// object's fields have been changed yet.
				LevelMap res = (LevelMap)DeserializeLevelMap (levelMapString);

				//set all fields
				info.CopyFrom (res.info);
				// info goes through CopyFrom, so this object's runtime score fields survive a
				// load; the lists below take the deserialized objects by reference.
				playerPosition.Set (res.playerPosition.x, res.playerPosition.y);
				enemies = res.enemies;
				bonuses = res.bonuses;				
				acids = res.acids;
				teleports = res.teleports;

				fieldPaths = res.fieldPaths;
				holePaths = res.holePaths;
		}
		catch (Exception e)
		{
			Debug.LogException(e);
			
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Saves as a main level into the mainlvls folder.
	/// </summary>
	public bool Save(ObjectsManager manager, string levelName)
	{
		return Save (manager, levelName, true);
	}

	/// <summary>
	/// Follows each path from begin along nextNode and stops at null or when the chain comes back
	/// to begin, so a closed ring of 4 nodes gives 4 points with no repeated first point.
	/// destination is cleared first so that repeated saves don't append.
	/// </summary>
	private void ExtractPathCoords(PathOfNodes[] paths, List<List<Vector2>> destination)
	{
		destination.Clear ();
		
		foreach (PathOfNodes p in paths)
		{
			List<Vector2> vs = new List<Vector2>();
			PathNode n = p.begin;
			while (n != null)
			{
				vs.Add(new Vector2(n.transform.position.x, n.transform.position.y));
				n = n.nextNode;
				if (p.begin == n)
					n = null;
			};
			
			destination.Add (vs);
		}
	}
	
	/// <summary>
	/// Field polygons come from manager.fillerPaths and holes from manager.holePaths; the local
	/// array shadows the field, which is why the first call uses this.fieldPaths.
	/// </summary>
	private void getPaths(ObjectsManager manager)
	{
		PathOfNodes[] fieldPaths = manager.fillerPaths.GetComponentsInChildren<PathOfNodes>();		

		ExtractPathCoords (fieldPaths, this.fieldPaths);

		fieldPaths = manager.holePaths.GetComponentsInChildren<PathOfNodes>();		
		
		ExtractPathCoords (fieldPaths, holePaths);
	}
	
	/// <summary>
	/// Every list that is rebuilt is cleared first, so calling this again replaces the earlier
	/// snapshot.
	/// </summary>
	public void setFromManager(ObjectsManager manager)
	{
		info.CopyFrom(manager.levelInfo);

		getPaths(manager);

		// collect data of level objects
		// player new/respawn point
		playerPosition.Set(manager.player.transform.position.x,
		                   manager.player.transform.position.y);


		// get all spheres data
		enemies.Clear();
		EnemyController[] spheres = manager.transform.FindChild("Spheres").GetComponentsInChildren<EnemyController>();
		foreach (EnemyController sphere in spheres)
		{
			EnemyInfo info = new EnemyInfo();
			// Every sphere is recorded with the Simple type.
			info.type = EnemyInfo.EnemyType.Simple;
			info.initialPosition.Set(sphere.transform.position.x,
			                              sphere.transform.position.y);
			info.initialSpeed.Set(sphere.initialSpeed.x,
			                           sphere.initialSpeed.y);
			enemies.Add(info);
		};

		// get all bonus data
		this.bonuses.Clear ();
		BonusController[] bonuses = manager.transform.FindChild ("Bonuses").GetComponentsInChildren<BonusController> ();
		foreach (BonusController bonus in bonuses) {
			BonusInfo info = new BonusInfo ();
			info.type = bonus.type;
			// Stores the bonus's initialPosition, not its current transform position.
			info.position.Set (bonus.initialPosition.x, bonus.initialPosition.y);
			this.bonuses.Add (info);
		}
		// get all teleports data
		teleports.Clear ();
		CrystalController[] crystals = manager.transform.FindChild ("Crystals").GetComponentsInChildren<CrystalController> ();
		// Tracks crystals already written. Each crystal and its twin are added together, so the
		// pair A–B gives one entry when A is reached and B is skipped later; the first gate is
		// whichever of the two comes first in child order.
		var tempTeleportList = new List<CrystalController>(crystals.Length);
		foreach (CrystalController cry in crystals) {
			if(tempTeleportList.Contains(cry)){
				continue;
			}
			
			TeleportInfo info = new TeleportInfo();
			info.teleportColor = cry.teleColor;
			// The implicit Vector3-to-Vector2 conversion drops z.
			info.FirstGatePosition = cry.transform.position;
			info.SecondGatePosition = cry.twin.transform.position;
			teleports.Add (info);
			
			tempTeleportList.Add (cry);
			tempTeleportList.Add (cry.twin);
		}		  
	}
	
	/// <summary>
	/// Any existing file is deleted first and a missing folder is created. res becomes true only
	/// after the serialized data has been flushed.
	/// </summary>
	public bool Save(ObjectsManager manager, string levelName, bool isMainLevel)
	{
		StreamWriter sw = null;
		Stream stream = null;
		
		bool res = false;
		
		try
		{			
			setFromManager(manager); 
			
            string MapPath = Application.dataPath + Path.DirectorySeparatorChar + (isMainLevel ? "mainlvls" : "custlvls");

            FileInfo fi = new FileInfo(MapPath + Path.DirectorySeparatorChar + levelName + ".xml");
			if (!Directory.Exists (MapPath))
				Directory.CreateDirectory (MapPath);
			if (fi.Exists)
				fi.Delete ();
			
			sw = fi.CreateText ();
			
			stream = sw.BaseStream;
			
			SerializeMe (stream);
			
			stream.Flush ();
			
			res = true;
		}
		catch (Exception e)
		{
			Debug.LogException(e);
		}
		finally
		{
			// If the failure came before the writer was created, sw is null, and that exception is
			// logged here instead of escaping from finally.
			try
			{
				sw.Close ();
				stream.Close ();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}
		
		return res;
	}
			
	/// <summary>
	/// Writes UTF-8 XML straight onto the file stream; Save flushes and closes it.
	/// </summary>
	private void SerializeMe(System.IO.Stream destination)
	{
		XmlSerializer xmlSerializer = new XmlSerializer(typeof(LevelMap));
		XmlTextWriter xmlTextWriter = new XmlTextWriter(destination, Encoding.UTF8);
		xmlSerializer.Serialize(xmlTextWriter, this);
	}

	private object DeserializeLevelMap(string pXmlizedString)
	{
		XmlSerializer xs = new XmlSerializer(typeof(LevelMap));
		MemoryStream memoryStream = new MemoryStream(StringToUTF8ByteArray(pXmlizedString));
		XmlReaderSettings settings = new XmlReaderSettings();
		// With a null resolver, the reader does not fetch external DTDs or entities.
		settings.XmlResolver = null;
		XmlReader xmlReader = XmlReader.Create(memoryStream, settings);
		return xs.Deserialize(xmlReader);
	}
	
	/// <summary>
	/// Supplies the byte buffer for the MemoryStream in DeserializeLevelMap.
	/// </summary>
	private byte[] StringToUTF8ByteArray(string pXmlString)
	{
		UTF8Encoding encoding = new UTF8Encoding();
		byte[] byteArray = encoding.GetBytes(pXmlString);
		return byteArray;
	}
}
