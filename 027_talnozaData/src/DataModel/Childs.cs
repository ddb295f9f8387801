/*
 * Manages the child entities of one parent Entity as a collection field. add links each child to
 * the parent by writing the parent into the child's foreign-key field, replaces a child with the
 * same sys_guid in place, and subscribes to the child's dirty events. Deleting a saved child moves
 * it to a removed list so its deletion can still be carried out later. The dirty flag rises when
 * any child is new or changed or something is deleted, and each change is raised as isdirtyChange,
 * which an owning Entity hears when the collection was registered as its field.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace talnoza.Data.DataModel
{
    public class Childs : FieldDef, IField
    {
        public NewItemChildFactory NewItem
        {
            get { return pNewItemMethod; }
            set { pNewItemMethod = value; }
        }

        private Entity p_parent;
        private string p_childsEntityType;
        private string p_childsEntityFKey;
        private List<Entity> coll;
        private List<Entity> recordsdeleted;
        private bool p_isdirty;
        private NewItemChildFactory pNewItemMethod;

        public Childs(Entity pparent)
        {
            init();
            p_parent = pparent;
        }
        public Childs(Entity pparent, string pname)
        {
            init();
            p_parent = pparent;
            name = pname;
        }
        public Childs(Entity pparent, string childsType, string childsFKey)
        {
            init();
            p_parent = pparent;
            p_childsEntityType = childsType;
            p_childsEntityFKey = childsFKey;
        }

        /// <summary>
        /// Reports the lowest load level among the children, starting from Level3; for children at
        /// Level3 and Level1 the result is Level1, and an empty collection reports NewObject.
        /// </summary>
        public loadLevel LoadLevel
        {
            get {
                int loadlevel = 0;
                if (coll.Count < 1)
                    return loadLevel.NewObject;
                loadlevel = (int)loadLevel.Level3;  // Maximo posible
                foreach (Entity o in coll)
                    if ((int)o.LoadLevel < loadlevel) 
                        loadlevel = (int)o.LoadLevel;
                return (loadLevel)loadlevel;
            }
        }

        private void init()
        {
            p_childsEntityType = "";
            p_childsEntityFKey = "";
            coll = new List<Entity>();
            recordsdeleted = new List<Entity>();
            p_isdirty = false;
            required = false;
            unique = false;
            onlyread = false;
            pNewItemMethod = null;
        }

        public event EventHandler<isdistyEventArgs> isdirtyChange;
        protected virtual void FireisdirtyChange(isdistyEventArgs e)
        {
            if (isdirtyChange != null)
                isdirtyChange(this, e);
        }

        /// <summary>
        /// Reacts to a child's dirty event only while no deletions are pending. It raises the flag
        /// when any child is dirty or unsaved (sys_pk below 1), and fires the event only when the
        /// flag differs from its old value.
        /// </summary>
        private void OnIsDirtyChange(object sender, isdistyEventArgs e)
        {
            bool vOld = p_isdirty;
            if (recordsdeleted.Count < 1)
            {
                foreach (Entity ent in coll)
                {
                    if (ent.isdirty || ent.sys_pk < 1)
                    {
                        p_isdirty = true;
                        break;
                    }
                }
                if (p_isdirty != vOld)
                    FireisdirtyChange(new isdistyEventArgs(this.name));
           }
           
        }

        public bool isdirty
        {
            get { return p_isdirty; }
        }
        
        public void clear()
        {
            coll.Clear();
            recordsdeleted.Clear();
        }

        public object getValue()
        {
            return this;
        }
        public object getObject()
        {
            return this;
        }

        public object getBySys_guid(string sguid)
        {
            foreach (Entity ent in coll)
            {
                if (ent.sys_guid == sguid) return ent;
            }
            return null;
        }

        public int indexSys_guid(string sguid)
        {
            Int32 i=-1;
            foreach (Entity ent in coll)
            {
                i++;
                if (ent.sys_guid == sguid) return i;
            }
            return -1;
        }

        /// <summary>
        /// A match is swapped in at the same index without touching its foreign-key field or the
        /// removed list; the argument must be an Entity.
        /// </summary>
        public bool replaceBySys_guid(object obj)
        {
            int index =indexSys_guid(((Entity)obj).sys_guid);
            if (index >= 0)
            {
                coll[index]=((Entity)obj);
                return true;
            }
            else
                return false ;
        }
        
        /// <summary>
        /// A new child must have an entityField under childsEntityFKey, since that field receives
        /// the parent; a child whose sys_guid is already present replaces the old one instead of
        /// being appended.
        /// </summary>
        public void add(object obj)
        {
            if (!replaceBySys_guid(obj))
            {
                ((entityField)((Entity)obj)[childsEntityFKey]).value =parent;
                coll.Add((Entity)obj);
            }
            ((Entity)obj).isdirtyChange += new EventHandler<isdistyEventArgs>(OnIsDirtyChange);
            // A new (sys_pk below 1) or changed child makes the collection dirty, and the event
            // fires only on the change from clean to dirty.
            if (((Entity)obj).sys_pk < 1 || ((Entity)obj).isdirty)
            { 
                if (!p_isdirty) 
                { 
                    p_isdirty = true;
                    FireisdirtyChange(new isdistyEventArgs(this.name));
                }  
            }
        }

        public object getRemovedList()
        {
            return recordsdeleted;
        }
        public bool delete(string sguid)
        {
            return delete(indexSys_guid(sguid));
        }
        /// <summary>
        /// Moves every child to the removed list, including unsaved ones, then raises the dirty
        /// flag and event even when the collection was empty.
        /// </summary>
        public void deleteAll()
        {
            for (int i = 0; i < coll.Count; i++)
            {
                recordsdeleted.Add(coll[i]);
            }
            coll.Clear();
            p_isdirty = true;
            FireisdirtyChange(new isdistyEventArgs(this.name));

        }
        /// <summary>
        /// Out-of-range indexes return false. Only a saved child (sys_pk above 0) is recorded as
        /// removed and makes the collection dirty; an unsaved one is simply dropped, so deleting it
        /// leaves isdirty as it was.
        /// </summary>
        public bool delete(int index)
        {
            if (index < 0 || index >= coll.Count) return false;
            Entity obj = coll[index];
            if (obj.sys_pk > 0)
            {
                recordsdeleted.Add(obj);
                p_isdirty = true;
                FireisdirtyChange(new isdistyEventArgs(this.name));
            }
            coll.RemoveAt(index);
           return true;
        }

        /// <summary>
        /// Adds to the removed list without touching the dirty flag or firing events; cloneitems
        /// uses it to copy pending deletions.
        /// </summary>
        internal void addremoved(object obj)
        {
            recordsdeleted.Add((Entity)obj);
        }

        public int count
        {
            get
            {
                return coll.Count;
            }
        }
        public IEnumerator GetEnumerator()
        {
            foreach (Entity s in coll)
            {
                yield return s;
            }
        }

        public Entity parent
        {
            get
            {
                return p_parent;
            }
            set
            {
                p_parent = value;
            }
        }
        public string childsEntityType
        {
            get
            {
                return p_childsEntityType;
            }
            set
            {
                p_childsEntityType = value;
            }
        }
        public string childsEntityFKey
        {
            get
            {
                return p_childsEntityFKey;
            }
            set
            {
                p_childsEntityFKey = value;
            }
        }
        public fieldTypes type
        {
            get
            {
                return fieldTypes.Collection;
            }
        }
        public object this[int index]
        {
            get
            {
                if (index < 0 || index >= coll.Count) return null;
                return coll[index];
            }
        }
        public object this[string sguid]
        {
            get
            {
                return this.getBySys_guid(sguid);
            }
        }

        /// <summary>
        /// Fires isdirtyChange even when the value does not change.
        /// </summary>
        public void setIsdirty(bool v)
        {
            p_isdirty = v;
            FireisdirtyChange(new isdistyEventArgs(this.name));
        }

        /// <summary>
        /// The copy keeps the same parent; clone(Entity) attaches the copy to a different owner.
        /// </summary>
        public object clone()
        {
            Childs obj = new Childs(parent, childsEntityType, childsEntityFKey);
            cloneitems(obj);
            obj.setIsdirty(isdirty);
            return obj;
        }

        public object clone(Entity newparent)
        {
            Childs obj = new Childs(newparent, childsEntityType, childsEntityFKey);
            cloneitems(obj);
            obj.setIsdirty(isdirty);
            return obj;
        }
        
        /// <summary>
        /// Each source child is tagged with the target's parent and key name while it is cloned, so
        /// Entity.copyin clones that foreign-key field against the new parent; the tags are cleared
        /// right after. Removed records are cloned into the copy's removed list without events.
        /// </summary>
        private void cloneitems(Childs o)
        {
            foreach (Entity se in this)
            {
                se.internal_parent = o.parent;
                se.internal_parent_field_name = o.p_childsEntityFKey;
                o.add((Entity)se.clone());
                se.internal_parent = null;
                se.internal_parent_field_name = "";
            }
            foreach (Entity se in recordsdeleted)
            {
                o.addremoved(se.clone());
            }
        }
    }
}
