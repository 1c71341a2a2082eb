/*
 * Adapts groups containers for an expandable list: each container becomes a parent item whose
 * children are its row values. GenerateList appends one wrapper per dictionary entry to a
 * caller-owned list.
 */
using System.Collections.Generic;
using XamDroid.ExpandableRecyclerView;

namespace GUIAndroid.Screens
{
    public class CommonBetsEventValuesWrapper
    {
        public class GroupsContainerWrapper : IParentObject
        {
            public Core.BL.SportEvent.GroupsContainer obj;

            public GroupsContainerWrapper(Core.BL.SportEvent.GroupsContainer container)
            {
                obj = container;
                _childObjectList = new List<object>();
                // Children take the dictionary's enumeration order, and the row keys are dropped.
                foreach (KeyValuePair<string,Core.BL.SportEvent.GroupsRow> g in container.Rows)
                    _childObjectList.Add(g.Value);
            }

            private List<object> _childObjectList;

            /// <summary>
            /// This is an explicit interface implementation, so the list is reachable only through
            /// an IParentObject reference.
            /// </summary>
            List<object> IParentObject.ChildObjectList
            {
                get { return _childObjectList; }
                set { _childObjectList = value; }
            }
        }

        public static void GenerateList(List<IParentObject> target, Dictionary<long, Core.BL.SportEvent.GroupsContainer> items, bool clear = false)
        {
            // Without clear, calling again appends a second wrapper for each container already in
            // the list.
            if (clear)
                target.Clear();
            foreach (KeyValuePair<long, Core.BL.SportEvent.GroupsContainer> kv in items)
            {
                target.Add(new GroupsContainerWrapper(kv.Value));
            }
        }
    }
}
