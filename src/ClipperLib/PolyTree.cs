/*
 * Root of a polygon hierarchy. It inherits the child list from PolyNode and also keeps a flat list
 * of all nodes, which Total counts. Clear empties both lists; Renumber walks the tree depth-first,
 * calling each node's RenumberChilds before it visits that node's children.
 */
using System.Collections.Generic;

namespace ClipperLib
{
    public class PolyTree : PolyNode
    {
        internal List<PolyNode> m_AllPolys = new List<PolyNode>();

        /// <summary>
        /// The finalizer releases the node references through Clear.
        /// </summary>
        ~PolyTree()
        {
            Clear();
        }

        public void Clear()
        {
            for (int i = 0; i < m_AllPolys.Count; i++)
                m_AllPolys[i] = null;
            m_AllPolys.Clear();
            m_Childs.Clear();
        }

        public PolyNode GetFirst()
        {
            if (m_Childs.Count > 0)
                return m_Childs[0];
            else
                return null;
        }

        public int Total
        {
            get { return m_AllPolys.Count; }
        }

        public void Renumber()
        {
            RenumberNode(this);
        }

        private void RenumberNode(PolyNode node)
        {
            node.RenumberChilds();
            foreach (PolyNode child in node.Childs)
            {
                RenumberNode(child);
            }
        }
    }
};
