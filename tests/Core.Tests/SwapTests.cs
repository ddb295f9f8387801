/*
 * Round-trips entities, Parameters, DataTables and result objects through Swap's XML and JSON text
 * and checks what survives. Swap.From rebuilds entities by name through the static Swap.Driver, so
 * every entity test sets the driver first. Swap.Driver is shared state across those tests.
 * PedidoDriver builds a "pedido" with scalar, reference and child-collection fields, and a "linea"
 * whose "pedido" field points back to it. The entity tests show that values, control fields,
 * per-field and per-collection dirty flags and removed children come back, and that a graph saved
 * clean is read back clean.
 */
using System;
using System.Collections.Generic;
using System.Data;
using talnoza.Data.DataAccess;
using talnoza.Data.DataModel;
using talnoza.Data.Serialization;
using Xunit;

namespace Core.Tests
{
    public class SwapTests
    {
        /// <summary>Builds the two entity types of the tests by name, as a model's driver does.</summary>
        private class PedidoDriver : IDataAccessDriver
        {
            public EntityFactory Factory { get; set; }
            public Access Access { get { return null; } }
            public Manipulation Manipulation { get { return null; } }
            public Query Query { get { return null; } }
            public IStructInfo Struct { get { return null; } }
            public void Initialize(Access access) { }
            /// <summary>
            /// Any name other than "pedido" gets the linea layout, which is what Swap.From receives
            /// when it rebuilds the children.
            /// </summary>
            public object GetEntityObject(string name)
            {
                Entity e = new Entity(name);
                if (name == "pedido")
                {
                    e.addField(fieldTypes.String, "cliente", true, false);
                    e.addField(fieldTypes.Int, "folio", false, false);
                    e.addField(fieldTypes.Decimal, "total", false, false);
                    e.addField(fieldTypes.Bool, "pagado", false, false);
                    e.addField(fieldTypes.DateTime, "fecha", false, false);
                    e.addField(fieldTypes.Date, "entrega", false, false);
                    ((entityFieldDef)e.addField(fieldTypes.Entity, "origen", false, false)).entity = "pedido";
                    // childsEntityType gives the entity name of the items. childsEntityFKey names
                    // the item field that refers back; after a round trip that field holds the
                    // rebuilt parent object itself.
                    Childs c = (Childs)e.addField(fieldTypes.Collection, "lineas", false, false);
                    c.childsEntityType = "linea";
                    c.childsEntityFKey = "pedido";
                }
                else
                {
                    e.addField(fieldTypes.String, "articulo", false, false);
                    e.addField(fieldTypes.Decimal, "cantidad", false, false);
                    ((entityFieldDef)e.addField(fieldTypes.Entity, "pedido", false, false)).entity = "pedido";
                }
                return e;
            }
        }

        /// <summary>
        /// The fifth setControlFields argument comes back as sys_recver, as the pedido test shows
        /// with 3.
        /// </summary>
        private static Entity Linea(PedidoDriver drv, int pk, string articulo)
        {
            Entity l = (Entity)drv.GetEntityObject("linea");
            ((stringField)l["articulo"]).value = articulo;
            ((decimalField)l["cantidad"]).value = 2.5m;
            l.setControlFields(pk, Guid.NewGuid().ToString("N"), DateTime.Now, DateTime.Now, 1, 0, false);
            return l;
        }

        [Theory]
        [InlineData(SwapFormat.XML)]
        [InlineData(SwapFormat.JSON)]
        public void EntityRoundTripKeepsValuesDirtyAndRemovedState(SwapFormat format)
        {
            PedidoDriver drv = new PedidoDriver();
            Swap.Driver = drv;
            Entity p = (Entity)drv.GetEntityObject("pedido");
            ((stringField)p["cliente"]).value = "ACME";
            ((intField)p["folio"]).value = 15;
            ((decimalField)p["total"]).value = 1234.56m;
            ((boolField)p["pagado"]).value = true;
            ((datetimeField)p["fecha"]).value = new DateTime(2024, 3, 9, 14, 5, 9);
            // Control fields are set and then everything is cleared, so the later change to total
            // is the only dirty field of the pedido.
            p.setControlFields(7, "0123456789abcdef0123456789abcdef", new DateTime(2024, 1, 2), new DateTime(2024, 3, 9), 3, 0, false);
            p.setIsdirty(false);
            ((decimalField)p["total"]).value = 99.5m;

            Childs lineas = (Childs)p["lineas"];
            lineas.add(Linea(drv, 11, "tornillo"));
            lineas.add(Linea(drv, 12, "tuerca"));
            lineas.add(Linea(drv, 0, "arandela"));
            // Deleting index 1 takes "tuerca" (pk 12) out of the list and into the removed list.
            // That leaves tornillo at 0 and the unsaved arandela at 1. Only tornillo is then reset
            // to clean.
            lineas.delete(1);
            ((Entity)lineas[0]).setIsdirty(false);

            string text = Swap.To(p, format);
            Entity r = Swap.From(text);

            Assert.Equal("pedido", r.name);
            Assert.Equal(7, r.sys_pk);
            Assert.Equal(p.sys_guid, r.sys_guid);
            Assert.Equal(3, r.sys_recver);
            Assert.Equal("ACME", ((stringField)r["cliente"]).value);
            Assert.Equal(15, ((intField)r["folio"]).value);
            Assert.Equal(99.5m, ((decimalField)r["total"]).value);
            Assert.True(((boolField)r["pagado"]).value);
            Assert.Equal(new DateTime(2024, 3, 9, 14, 5, 9), ((datetimeField)r["fecha"]).value);
            // Fields never assigned, a date and an entity reference, come back as null rather than
            // as a default value.
            Assert.Null(((dateField)r["entrega"]).value);
            Assert.Null(((entityField)r["origen"]).value);

            // Dirty state travels in the text at both levels. The entity is dirty, total is dirty,
            // and cliente, cleared before serializing, is not.
            Assert.True(r.isdirty);
            Assert.True(((IField)r["total"]).isdirty);
            Assert.False(((IField)r["cliente"]).isdirty);

            Childs rl = (Childs)r["lineas"];
            // The collection stays dirty from the delete and still holds exactly the two remaining
            // lines in their order.
            Assert.True(rl.isdirty);
            Assert.Equal(2, rl.count);
            Entity first = (Entity)rl[0];
            Assert.Equal("tornillo", ((stringField)first["articulo"]).value);
            Assert.Equal(2.5m, ((decimalField)first["cantidad"]).value);
            // The back-reference resolves to the very object Swap.From returned, not to a second
            // copy of the pedido.
            Assert.Same(r, ((entityField)first["pedido"]).value);
            Assert.False(first.isdirty);
            Assert.Equal(0, ((Entity)rl[1]).sys_pk);
            Assert.True(((Entity)rl[1]).isdirty);
            // Removed children are serialized too, each with its field values and its sys_pk.
            List<Entity> removed = (List<Entity>)rl.getRemovedList();
            Assert.Single(removed);
            Assert.Equal("tuerca", ((stringField)removed[0]["articulo"]).value);
            Assert.Equal(12, removed[0].sys_pk);
        }

        [Fact]
        public void CleanEntityComesBackClean()
        {
            PedidoDriver drv = new PedidoDriver();
            Swap.Driver = drv;
            Entity p = (Entity)drv.GetEntityObject("pedido");
            ((stringField)p["cliente"]).value = "ACME";
            // origen is a second pedido with pk 3. It is read back as an entity reference whose
            // sys_pk is still 3.
            Entity origen = (Entity)drv.GetEntityObject("pedido");
            origen.setControlFields(3, Guid.NewGuid().ToString("N"), DateTime.Now, DateTime.Now, 1, 0, false);
            ((entityField)p["origen"]).value = origen;
            ((Childs)p["lineas"]).add(Linea(drv, 11, "tornillo"));
            ((Entity)((Childs)p["lineas"])[0]).setIsdirty(false);
            ((IField)p["origen"]).setIsdirty(false);
            // Clean flags are reset separately on every level the loop later checks: the child,
            // the reference field, the entity and the collection.
            p.setIsdirty(false);
            ((Childs)p["lineas"]).setIsdirty(false);

            foreach (SwapFormat f in new[] { SwapFormat.XML, SwapFormat.JSON })
            {
                Entity r = Swap.From(Swap.To(p, f));
                Assert.False(r.isdirty, "entity " + f);
                Assert.Equal(3, ((Entity)((entityField)r["origen"]).value).sys_pk);
                Assert.False(((IField)r["cliente"]).isdirty, "field " + f);
                Assert.False(((Childs)r["lineas"]).isdirty, "childs " + f);
                Assert.False(((Entity)((Childs)r["lineas"])[0]).isdirty, "child " + f);
            }
        }

        [Fact]
        public void LoginModelEntitiesComeFromTheirDriverAndRoundTrip()
        {
            // Uses the login model's own Driver, built here with null, so the rebuilt object is
            // the typed tuser class.
            talnoza.Login.Model.Driver drv = new talnoza.Login.Model.Driver(null);
            Swap.Driver = drv;
            talnoza.Login.Model.tuser u = (talnoza.Login.Model.tuser)drv.GetEntityObject("tuser");
            u.userid = "ana";
            u.locked = false;
            // The model gives userid a size of 120. An unknown name yields null, and Struct lists
            // 13 entities.
            Assert.Equal(120, ((stringField)u["userid"]).size);
            Assert.Null(drv.GetEntityObject("nada"));
            Assert.Equal(13, drv.Struct.getEntitiesInfo().Count);

            talnoza.Login.Model.tuser r = (talnoza.Login.Model.tuser)Swap.From(Swap.To(u, SwapFormat.JSON));
            Assert.Equal("ana", r.userid);
            Assert.False(r.locked);
            // The cast to tuser succeeds after the round trip, and the dirty state from setting
            // the properties is kept.
            Assert.True(r.isdirty);
        }

        [Fact]
        public void ParametersRoundTripThroughJsonAndXml()
        {
            Parameters p = new Parameters();
            p.add("nombre", "Ana");
            p.add("monto", 12.5m);
            p.add("fecha", new DateTime(2024, 3, 9, 14, 5, 9));
            p.add("activo", true);
            p.add("n", 7);

            // Through JSON, a string, a decimal, a DateTime and a bool come back with their types.
            // The int comes back only as a number convertible to long, so it is compared through
            // Convert.ToInt64.
            Parameters j = Swap.JSON2Parameters(Swap.Parameters2JSON(p));
            Assert.Equal("Ana", j["nombre"]);
            Assert.Equal(12.5m, j["monto"]);
            Assert.Equal(new DateTime(2024, 3, 9, 14, 5, 9), j["fecha"]);
            Assert.Equal(true, j["activo"]);
            Assert.Equal(7L, Convert.ToInt64(j["n"]));

            // Through XML, the int comes back as an int and compares directly with 7.
            Parameters x = Swap.DesSerializeXML2Parameters(Swap.SerializeParameters2XML(p));
            Assert.Equal(12.5m, x["monto"]);
            Assert.Equal(7, x["n"]);
            Assert.Equal(new DateTime(2024, 3, 9, 14, 5, 9), x["fecha"]);
            // A JSON array where an object is expected throws.
            Assert.ThrowsAny<Exception>(() => Swap.JSON2Parameters("[1,2]"));
        }

        [Fact]
        public void DataTableAndActionResultRoundTripThroughJson()
        {
            DataTable dt = new DataTable("cuentas");
            dt.Columns.Add("codigo", typeof(string));
            dt.Columns.Add("saldo", typeof(decimal));
            dt.Columns.Add("nivel", typeof(int));
            dt.Rows.Add("1101", 500.25m, 1);
            // The null cell is stored as DBNull, and that DBNull is asserted after the round trip
            // along with the table name and the decimal column type.
            dt.Rows.Add("1102", null, 2);

            DataTable r = Swap.JSONtoDataTable(Swap.DataTableToJSON(dt));
            Assert.Equal("cuentas", r.TableName);
            Assert.Equal(2, r.Rows.Count);
            Assert.Equal(typeof(decimal), r.Columns["saldo"].DataType);
            Assert.Equal(500.25m, r.Rows[0]["saldo"]);
            Assert.Equal(DBNull.Value, r.Rows[1]["saldo"]);
            Assert.Equal(2, r.Rows[1]["nivel"]);

            // Every ActionResult property set here comes back with its value.
            ActionResult ar = Swap.JSONtoActionResult(Swap.ActionResultToJSON(
                new ActionResult { Success = true, Message = "ok", ResponseCode = 3, Data = "x" }));
            Assert.True(ar.Success);
            Assert.Equal("ok", ar.Message);
            Assert.Equal(3, ar.ResponseCode);
            Assert.Equal("x", ar.Data);
        }

        [Fact]
        public void ResultToAndFromJson()
        {
            // Data holds JSON text as a plain string and comes back unchanged, not parsed. A null
            // data member reads back as null.
            string json = new Result { Success = true, Data = "{\"a\":1}" }.ToJSON();
            Result r = Result.FromToJSON(json);
            Assert.True(r.Success);
            Assert.Equal("{\"a\":1}", r.Data);
            Assert.Null(Result.FromToJSON("{\"success\":false,\"data\":null}").Data);
        }
    }
}
