// Stand-in for the maker's database library cz.belletix.db (not served): the named parameters of one
// command, passed to MySqlConnector as @name with their values as they are.
using System;
using System.Collections.Generic;
using MySqlConnector;

namespace cz.belletix.db
{
    public class ParameterCollection
    {
        private readonly List<MySqlParameter> mParameters = new List<MySqlParameter>();

        public ParameterCollection(DBLib db)
        {
        }

        internal MySqlParameter[] Parameters
        {
            get { return mParameters.ToArray(); }
        }

        internal string[] Names
        {
            get { return mParameters.ConvertAll(p => p.ParameterName.Substring(1)).ToArray(); }
        }

        public void AddLong(string name, long value)
        {
            Add(name, value);
        }

        public void AddInt(string name, long value)
        {
            Add(name, value);
        }

        public void AddString(string name, string value)
        {
            Add(name, value);
        }

        public void AddDateTime(string name, DateTime value)
        {
            Add(name, value);
        }

        private void Add(string name, object value)
        {
            mParameters.Add(new MySqlParameter("@" + name, value ?? DBNull.Value));
        }
    }
}
