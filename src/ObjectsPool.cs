/*
 * Pool of inactive prefab instances kept in a fixed array of initCapacity slots, used as a stack
 * whose count is avaialble. GetItem pops the top instance and first creates addCapacity new ones
 * if the pool is empty. ReturnItem hides an instance and pushes it back, or destroys it when the
 * array is full. While the pool stays empty, FixedUpdate refills it on the tick when counter drops
 * below zero, which is the second tick after the last fill.
 */
using UnityEngine;

public class ObjectsPool : MonoBehaviour 
{
	private GameObject[] objects;
	public string prefix;
	public Transform objectFolder;
	public GameObject objectPrefab;
	public int initCapacity;
	public int addCapacity;
	public int avaialble; //number of available objects
	public Vector3 hidePosition = Vector3.zero;
	
	private int globIndex; //global index for GameObject names
	
	void Start () 
	{
		objects = new GameObject[initCapacity];
		for (int i = 0; i < initCapacity; i++) 
		{
			objects[i] = null;			
		}
		addObjects(initCapacity);
	}
	
	private int counter;
	
	void FixedUpdate()
	{
		if(avaialble == 0)
		{	
			counter--;
			if(counter < 0)
				addObjects (addCapacity);
		}
	}
	
	public GameObject GetItem()
	{
		if (avaialble == 0)          //we don't have objects in pool
		   addObjects (addCapacity); //we need to add some
		avaialble--;
		// The top of the stack is at index avaialble-1; the slot is nulled so that the pool no
		// longer holds the handed-out object.
		GameObject obj = objects[avaialble];
		objects[avaialble] = null;
		return obj;
	}
	
	public void ReturnItem(GameObject item)
	{
		if(avaialble == initCapacity) //we have too many objects in pool
			Destroy(item);
		else
		{
			hide(item);
			objects[avaialble] = item;
			avaialble ++;
		}
	}
	
	//delete all objects
	public void Clear()
	{
		// Nulls every slot and resets the count; this method does not destroy the instances.
		for (int i = 0; i < initCapacity; i++) 
		{
			objects[i] = null;			
		}
		avaialble = 0;
	}
	
	/// <summary>
	/// count is clamped to the free slots. With initCapacity 10, 7 available and 5 requested, 3 are
	/// created. Each new instance is named prefix plus a running number.
	/// </summary>
	private void addObjects(int count)
	{
		counter = 1;
		if(count > initCapacity - avaialble)
			count = initCapacity - avaialble;
		for(int i = 0; i < count; i++)
		{
			GameObject obj = (GameObject) Instantiate(objectPrefab);
			hide (obj);
			objects[avaialble] = obj;
			avaialble++;
			obj.name = prefix + " " + globIndex++;
		}	
	}
	
	/// <summary>
	/// Deactivates the object, moves it under objectFolder and places it at hidePosition.
	/// </summary>
	private void hide(GameObject item)
	{
		item.SetActive (false);
		item.transform.parent = objectFolder;
		item.transform.position = hidePosition;
	}
}
