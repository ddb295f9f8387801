/*
 * Supplies entity objects and the data services of one Access. Initialize must run first: it
 * stores the Access, casts its manipulation and query services, and builds an XDEDataStruct that
 * is given the Access's definition service. GetEntityObject uses Factory when it is set, and
 * otherwise parses an XDE file read from XDEPath.
 */
using talnoza.Data.DataAccess;
using talnoza.Data.DataModel;
using System;
using System.IO;
using System.Data.Common;





namespace talnoza.ReXBack.Local
{
    public class XDEDataDriver : IDataAccessDriver
    {
        private Access _IAccess;
        private Manipulation _IManipulation;
        private Query _IQuery;


        private IStructInfo _IStruct;

        public EntityFactory Factory { get; set; }
        public string XDEPath { get; set; }
        public string QFullName { get; set; }

        public Access Access
        {
            get
            {
                return _IAccess;
            }
        }
        /// <summary>
        /// Factory takes precedence. When Factory is null, XDEPath must be non-blank or an
        /// exception is thrown.
        /// </summary>
        public object GetEntityObject(string EntityName)
        {
            if (Factory != null)
            {
                Entity E1 = Factory(EntityName);
                return E1;
            }
            Entity E ;
            if (string.IsNullOrWhiteSpace(XDEPath)) throw new Exception("No se ha establecido la ubicación de definiciones XDE");

            // A name with no extension gets ".xde" added, so "Order" is read from "Order.xde"
            // under XDEPath.
            if (string.IsNullOrEmpty(Path.GetExtension(EntityName))) EntityName += ".xde";
	
            var XDE = File.ReadAllText(Path.Combine(XDEPath, EntityName));
            E = DataModel.FromXDE(XDE);

            return E;
        }
        public void Initialize(Access Access)
        {
            // A null Access is ignored, leaving every service property null.
            if (Access != null)
            {
                this._IAccess = Access;
                this._IManipulation = (Manipulation)this._IAccess.getDataManipulation();
                this._IQuery = (Query)this._IAccess.getDataQuery();
                // The struct receives this driver so it can load entities through GetEntityObject.
                this._IStruct = new XDEDataStruct(this);
                (_IStruct as XDEDataStruct).Definition = (Definition)Access?.getDataDefinition();
            }
        }

        public Manipulation Manipulation
        {
            get
            {
                return _IManipulation;
            }
        }

        public Query Query
        {
            get
            {
                return _IQuery;
            }
        }

        public IStructInfo Struct
        {
            get
            {
                return _IStruct;
            }
        }

    }
}
