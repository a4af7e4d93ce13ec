// Stand-in for the maker's base library JamesBase (not served): the base of the business objects,
// one database entity with an ID, load and save events and an audit log.
using System;
using System.Data;
using cz.belletix.db;

namespace JamesBase
{
    public abstract class jmsObject
    {
        protected DBLib mDB;
        protected long mID;
        protected bool mIsLoaded;
        protected bool mIsChanged;
        protected bool mIsIDForced;
        protected string mEntity;
        protected Exception mLastError;

        public event EventHandler LoadEvent;
        public event EventHandler SaveEvent;

        protected jmsObject(DBLib db)
        {
            mDB = db;
            setMyEntity();
        }

        protected jmsObject(DBLib db, long id)
            : this(db)
        {
            Load(id);
        }

        public DBLib DB
        {
            get { return mDB; }
        }

        public long ID
        {
            get { return mID; }
        }

        public bool IsLoaded
        {
            get { return mIsLoaded; }
        }

        public string Entity
        {
            get { return mEntity; }
        }

        public Exception LastError
        {
            get { return mLastError; }
        }

        protected abstract void setMyEntity();

        protected abstract void createNewDsRow();

        public abstract bool Load(long id);

        public virtual long Save()
        {
            return 0;
        }

        protected void CallLoadEvent(object sender)
        {
            LoadEvent?.Invoke(sender, EventArgs.Empty);
        }

        protected void CallSaveEvent(object sender)
        {
            SaveEvent?.Invoke(sender, EventArgs.Empty);
        }

        /// <summary> Writes a log row for this object; returns its ID, or -1001 with LastError set. </summary>
        public long SetLog(string operation, long idUser)
        {
            try
            {
                jmsLog log = new jmsLog(mDB);
                log.DateTime = DateTime.Now;
                log.Id0 = mID;
                log.Operation = operation;
                log.IdUser = idUser;
                log.IdPlace = long.MinValue;
                return log.Save();
            }
            catch (Exception ex)
            {
                mLastError = ex;
                return -1001;
            }
        }

        /// <summary> Puts the empty value of each column's type into every DBNull of the data set. </summary>
        public static void ReplaceDBNulls(DataSet ds)
        {
            foreach (DataTable table in ds.Tables)
                foreach (DataRow row in table.Rows)
                    foreach (DataColumn column in table.Columns)
                        if (row.IsNull(column))
                            row[column] = column.DataType == typeof(string) ? string.Empty : Activator.CreateInstance(column.DataType);
        }
    }
}
