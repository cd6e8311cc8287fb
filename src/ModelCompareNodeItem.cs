/*
 * Holds a name and id pair and renders it through ToString as the name followed by the id in
 * parentheses, e.g. Wall(12).
 */
using System;

namespace ModelCompare2
{
    class ModelCompareNodeItem
    {
        public String m_name;
        public String m_id;

        public ModelCompareNodeItem(String name, String id)
        {
            m_name = name;
            m_id = id;
        }

        public override string ToString()
        {
            return m_name + "(" + m_id.ToString() + ")";
        }
    }
}
