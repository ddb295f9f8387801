/*
 * Tests two in-memory parts of the data layer with no database. The first test takes one Entity
 * through a change, a reset and a re-assignment of the same value, and checks the required-field
 * rule. The second feeds XML text straight to sqlDictionary to show how ids, duplicates and
 * unreadable sources are handled, then checks how Parameters handles a repeated name.
 */
using System.Collections.Generic;
using talnoza.Data.DataAccess;
using talnoza.Data.DataModel;
using Xunit;

namespace Core.Tests
{
    public class DataModelTests
    {
        [Fact]
        public void EntityTracksDirtyFields()
        {
            Entity e = new Entity("cliente");
            e.addField(fieldTypes.String, "nombre", true, false);
            e.addField(fieldTypes.Int, "edad", false, false);
            // Counts isdirtyChange raises. It ends at 1 after two field writes, so the event fires
            // when the entity turns dirty, not on every dirty field.
            int flips = 0;
            e.isdirtyChange += (s, a) => flips++;

            Assert.False(e.isdirty);
            ((stringField)e["nombre"]).value = "Ana";
            Assert.True(e.isdirty);
            Assert.True(((IField)e["nombre"]).isdirty);
            Assert.False(((IField)e["edad"]).isdirty);
            ((intField)e["edad"]).value = 30;
            Assert.Equal(1, flips);

            // Clears the entity and its fields. Writing the same "Ana" back afterwards keeps it
            // clean, so assigning an equal value is not counted as a change.
            e.setIsdirty(false);
            Assert.False(e.isdirty);
            Assert.False(((IField)e["nombre"]).isdirty);
            ((stringField)e["nombre"]).value = "Ana";
            Assert.False(e.isdirty);
            Assert.True(e.validateRequiredFields());
            ((stringField)e["nombre"]).value = null;
            Assert.False(e.validateRequiredFields());
        }

        [Fact]
        public void ParametersAndSqlDictionaryReadSqlXml()
        {
            // Of four sql nodes, the one without an id is dropped and the second "count" replaces
            // the first, which gives a count of 2 and the later text.
            sqlDictionary dic = new sqlDictionary("<dic><sql id=\"get_user\">select * from tuser where userid=@id</sql>"
                + "<sql>sin id</sql><sql id=\"count\">select 1</sql><sql id=\"count\">select count(*) from tuser</sql></dic>");
            Assert.Equal(2, dic.count);
            Assert.Equal("select * from tuser where userid=@id", dic["get_user"]);
            Assert.Equal("select count(*) from tuser", dic["count"]);
            Assert.Null(dic["missing"]);
            dic.sqlAddDictionary("<dic><sql id=\"other\">select 2</sql></dic>");
            Assert.Equal(3, dic.count);
            // A path that does not exist adds nothing and throws nothing. sqlAddDictionary accepts
            // inline XML as well as a file path.
            dic.sqlAddDictionary("no/such/file.xml");
            Assert.Equal(3, dic.count);

            Parameters p = new Parameters();
            p.add("id", "ana");
            // A repeated name overwrites the earlier value instead of adding a second entry.
            p.add("id", "luis");
            Assert.Equal(1, p.count);
            Assert.Equal("luis", p["id"]);
            Assert.Null(p["missing"]);
            foreach (KeyValuePair<string, object> kv in p) Assert.Equal("id", kv.Key);
        }
    }
}
