/*
 * A set of query filters, each a QueryProperty mapped to a value, plus QueryAttr, which ties a
 * QueryProperty to a column name and an expression for that column. Data classes list the
 * QueryAttr entries they accept, and Verify checks a filter set against such a list.
 */
using System;
using System.Collections.Generic;

namespace LorsaNor
{
    public struct QueryAttr
    {
        public QueryProperty var;
        public string field;
        public string expr;

        public QueryAttr(QueryProperty p, string f, string e)
        {
            var = p;
            field = f;
            expr = e;
        }
    }

    public class QueryProperties
    {
        public int Count
        {
            get { return props.Count; }
        }
        /// <summary>
        /// Holds at most one value per property; Add throws ArgumentException on a duplicate.
        /// </summary>
        IDictionary<QueryProperty, object> props = new Dictionary<QueryProperty, object>();

        public QueryProperties()
        {
        }
        public QueryProperties(QueryProperty p, object o)
        {
            Add(p, o);
        }

        public void Add(QueryProperty p, object o) { props.Add(p, o); }
        public bool Find(QueryProperty p, out object o) { return props.TryGetValue(p, out o); }

        public QueryProperties CloneProperties(QueryProperty[] ps)
        {
            // Stays null unless at least one listed property is present, so callers get null
            // rather than an empty set when nothing matches.
            QueryProperties qp = null;
            foreach (QueryProperty p in ps)
            {
                object o;
                if (Find(p, out o))
                {
                    if (qp == null) qp = new QueryProperties();
                    qp.Add(p, o);
                }
            }
            return qp;
        }

        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }
            QueryProperties qp = (QueryProperties)obj;
            if (Count != qp.Count) return false;
            foreach (KeyValuePair<QueryProperty, object> kvp in props)
            {
                object o;
                if (qp.Find(kvp.Key, out o))
                {
                    // Order does not matter, but values must match by object.Equals, so a boxed
                    // int 5 and a boxed long 5 count as different.
                    if (!object.Equals(kvp.Value, o)) return false;
                }
                else return false;
            }
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public IDictionary<QueryProperty, object> Properties
        {
            // Returns the live dictionary, so changes made through it change this instance.
            get { return (props); }
        }
        public void Clear()
        {
            props.Clear();
        }

        /// <summary>
        /// Calls are dropped in builds without the DEBUG symbol; in debug builds any property with
        /// no matching QueryAttr throws, e.g. a NAME filter checked against a list holding only ID.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        public void Verify(QueryAttr[] attrs)
        {
            foreach (KeyValuePair<QueryProperty, object> kvp in props)
            {
                bool found = false;
                foreach (QueryAttr qa in attrs)
                {
                    if (kvp.Key == qa.var)
                    {
                        found = true;
                    }
                }
                if (!found)
                {
                    throw new System.ArgumentOutOfRangeException();
                }
            }
        }
    }
}
