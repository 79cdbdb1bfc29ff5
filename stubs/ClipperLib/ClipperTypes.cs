// Stand-in for the polygon library's types that src/ClipperLib names: only what it calls.
using System.Collections.Generic;

namespace ClipperLib
{
	public struct IntPoint
	{
		public int X;
		public int Y;

		public IntPoint (int X, int Y)
		{
			this.X = X;
			this.Y = Y;
		}
	}

	internal class TEdge
	{
	}

	public class PolyNode
	{
		internal int m_Index;
		internal List<PolyNode> m_Childs = new List<PolyNode>();

		public List<PolyNode> Childs
		{
			get { return m_Childs; }
		}

		internal void RenumberChilds ()
		{
			for (int i = 0; i < m_Childs.Count; i++)
				m_Childs[i].m_Index = i;
		}
	}
}
