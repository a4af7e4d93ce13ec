// Stand-in for the maker's base library JamesBase (not served): one row of the audit log (table LOG).
using System;
using cz.belletix.db;

namespace JamesBase
{
    public class jmsLog
    {
        private readonly DBLib mDB;

        public jmsLog(DBLib db)
        {
            mDB = db;
        }

        public long ID { get; private set; }
        public DateTime DateTime { get; set; }
        public long Id0 { get; set; }
        public string Operation { get; set; }
        public long IdUser { get; set; }
        public long IdPlace { get; set; }
        public string Note { get; set; }

        /// <summary> Inserts the row and returns its ID. </summary>
        public long Save()
        {
            ParameterCollection pc = new ParameterCollection(mDB);
            pc.AddDateTime("LOGDATE", DateTime);
            pc.AddLong("ID0", Id0);
            pc.AddString("OPERATION", Operation);
            pc.AddLong("IDUSER", IdUser);
            pc.AddLong("IDPLACE", IdPlace);
            pc.AddString("NOTE", Note);
            ID = mDB.InsertOrUpdateRecord("LOG", "log", "IDLOG", 0, pc);
            return ID;
        }
    }
}
