/*
 * Loads sample descriptor files from the data folder beside the test assembly, checks the values
 * each parser reads, then writes each object back (to a temporary file or a string), reads it
 * again and repeats the same assertions on the copy. Looping over the original and the reloaded
 * object means any value the writer drops or reshapes fails the same assertion that passed on the
 * first read. Temporary files are removed in finally blocks even when an assertion throws. It also
 * pins down how field type names are classified and which word in a service text identifies its
 * kind.
 */
using System;
using System.IO;
using System.Linq;
using talnoza.Descriptors.Kron;
using talnoza.Descriptors.XDE;
using talnoza.Descriptors.XSP;
using Xunit;

namespace Descriptors.Tests
{
    public class DescriptorsTests
    {
        /// <summary>
        /// Resolves names under "data" in the base directory, so the sample files must be copied to
        /// the build output.
        /// </summary>
        private static string Data(string name)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", name);
        }

        /// <summary>
        /// Only builds a path; nothing is created. The "N" format gives 32 hex digits without
        /// hyphens, so parallel tests get distinct names.
        /// </summary>
        private static string TempFile()
        {
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
        }

        [Fact]
        public void Devkron_ReadsAppsServersUnlocks_AndWritesBack()
        {
            devkron dk = devkron.LoadFromFile(Data("server.devkron"));
            string tmp = TempFile();
            try
            {
                File.WriteAllText(tmp, dk.Serialize());
                // The same checks run on the loaded instance and on the one read back from tmp.
                foreach (devkron k in new[] { dk, devkron.LoadFromFile(tmp) })
                {
                    Assert.Equal("storage@devkron", k.db);
                    Assert.Equal("21232f297a57a5a743894a0e4a801fc3", k.pwd);
                    // as Provider.GetAlternativeId / ExeNetService look them up
                    t_app app = k.app.Find(a => a.id == "Account");
                    Assert.Equal("sesiones@Portal", app.AlternativeIdSource);
                    Assert.True(app.EnableSupplantId);
                    Assert.Equal("bin/016_talnozaSERH.dll", app.assembly.Find(a => a.id == "nomina").file);
                    t_server srv = k.server.Find(x => x.id == "local");
                    Assert.Equal("MY_SQL", srv.engine);
                    Assert.Equal("Account", srv.apps);
                    // ToDictionary throws on a duplicate property id, and the indexer throws if
                    // "server" is absent, so both cases fail the test.
                    Assert.Equal("127.0.0.1", srv.property.ToDictionary(p => p.id, p => p.value)["server"]);
                    // Single also requires exactly one unlock entry for the query; zero or two
                    // would throw.
                    t_query tq = k.queryUnlock.Single(q => q.qname == "demo@Account");
                    Assert.True(tq.unlock);
                    Assert.Equal("SQL_STUDIO", tq.permission);
                    Assert.Equal("admin,soporte", tq.users);
                }
            }
            finally { File.Delete(tmp); }
        }

        [Fact]
        public void Xde_ReadsEntityFieldsIndexes_TypeRules_AndWritesBack()
        {
            // Round-trips through strings only: Serialize's output goes straight back into
            // Deserialize.
            lxmd read = lxmd.Deserialize(File.ReadAllText(Data("cliente.xde")));
            foreach (lxmd l in new[] { read, lxmd.Deserialize(read.Serialize()) })
            {
                t_entity e = l.entity[0];
                Assert.Equal("cliente", e.name);
                Assert.Equal("cliente", e.table);
                Assert.False(e.@readonly);
                // The count guards the positional lookups below: fields keep the order of the
                // file.
                Assert.Equal(6, e.field.Count);
                t_field codigo = e.field[0];
                Assert.True(codigo.required && codigo.unique);
                Assert.Equal(20, codigo.size);
                Assert.Null(codigo.tablefield); // DataModel reads "tablefield ?? name"
                Assert.Equal("razon", e.field[1].tablefield);
                Assert.Equal(18, e.field[2].precision);
                Assert.Equal(2, e.field[2].scale);
                // Field 4 references the key column of another entity and is marked read-only.
                Assert.Equal("sys_pk", e.field[4].foreignkey);
                Assert.True(e.field[4].@readonly);
                // Single fails if the entity has no index or more than one.
                t_index ix = e.index.Single();
                Assert.Equal("ix_nombre", ix.name);
                Assert.Equal("nombre,codigo", ix.fields);
                Assert.False(ix.unique);
            }

            // the rules DataModel.GetFieldType walks through, in its order
            t_field F(string type) => new t_field { type = type };
            // A type beginning with "@" counts as an enum and is not treated as an entity
            // reference.
            Assert.True(F("@estatus").IsEnum());
            Assert.False(F("@estatus").IsThisType(FieldTypes.ST_ENTITY));
            Assert.False(F("string").IsEnum());
            // A name outside the primitive list, such as "zona", is classified as an entity.
            Assert.True(F("zona").IsThisType(FieldTypes.ST_ENTITY));
            Assert.True(F("DateTime").IsThisType(FieldTypes.ST_DATETIME));
            // "datetime" is not ST_DATE; only "DateTime" is checked as ST_DATETIME above.
            Assert.False(F("datetime").IsThisType(FieldTypes.ST_DATE));
            // "int" is not ST_INT8, so the names are told apart exactly, not by prefix.
            Assert.False(F("int").IsThisType(FieldTypes.ST_INT8));
            // The second argument is the failure message, so a failing case names its primitive.
            foreach (string primitive in new[] { "int", "int8", "boolean", "string", "memo", "decimal", "timestamp" })
                Assert.False(F(primitive).IsThisType(FieldTypes.ST_ENTITY), primitive);
            Assert.True(F("memo").IsThisType(FieldTypes.ST_MEMO));
            // A null type is neither entity nor enum, and neither check throws.
            Assert.False(F(null).IsThisType(FieldTypes.ST_ENTITY));
            Assert.False(F(null).IsEnum());
        }

        [Fact]
        public void Enum_ReadsItems_AndSavesToFile()
        {
            t_enum en = t_enum.LoadFromFile(Data("estatus.enum"));
            string tmp = TempFile();
            try
            {
                en.SaveToFile(tmp);
                foreach (t_enum e in new[] { en, t_enum.LoadFromFile(tmp) })
                {
                    Assert.Equal("estatus", e.id);
                    // Assert.Equal compares the sequences in order, so item order must survive the
                    // save.
                    Assert.Equal(new[] { "1:Activo", "2:Suspendido" }, e.Item.Select(i => i.value + ":" + i.text));
                }
            }
            finally { File.Delete(tmp); }
        }

        [Fact]
        public void Triggers_ReadBodiesPerEngine_AndSaveToFile_WithSkeleton()
        {
            triggers tg = triggers.LoadFromFile(Data("cliente.xtg"));
            string tmp = TempFile();
            try
            {
                tg.SaveToFile(tmp);
                foreach (triggers t in new[] { tg, triggers.LoadFromFile(tmp) })
                {
                    trigger tr = t.trigger[0];
                    Assert.Equal("cliente", tr.entity);
                    // Find returns null if no body exists for that engine, and the Text access
                    // below would then throw.
                    sql ai = tr.afterInsert.Find(x => x.engine == "MY_SQL");
                    // Text holds lines; joining and trimming ignores the whitespace around the
                    // body in the XML.
                    Assert.Equal("INSERT INTO bitacora(tabla, pk) VALUES ('cliente', NEW.sys_pk);",
                        string.Join(Environment.NewLine, ai.Text).Trim());
                    Assert.Equal("SET NEW.nombre = TRIM(NEW.nombre);",
                        string.Join(Environment.NewLine, tr.beforeUpdate[0].Text).Trim());
                    // An event with no bodies comes back as an empty list, not null.
                    Assert.Empty(tr.afterDelete);
                }

                // DataModel.updateTriggers stores a skeleton with one empty sql per event
                triggers sk = new triggers();
                // The trigger and event lists exist right after construction, so Add needs no
                // setup.
                sk.trigger.Add(new trigger());
                sk.trigger[0].entity = "cliente";
                sk.trigger[0].afterDelete.Add(new sql());
                sk.trigger[0].beforeInsert.Add(new sql());
                // Overwrites tmp, so the skeleton is read back alone.
                sk.SaveToFile(tmp);
                trigger back = triggers.LoadFromFile(tmp).trigger[0];
                // The empty sql element survives as one entry, and since it has no engine it is
                // not matched as MY_SQL.
                Assert.Single(back.afterDelete);
                Assert.Null(back.afterDelete.Find(x => x.engine == "MY_SQL"));
                Assert.Single(back.beforeInsert);
            }
            finally { File.Delete(tmp); }
        }

        // Provider tells the kinds of .service apart by the first of these words in the text.
        private static string KindOf(string text)
        {
            // Order matters: a text containing both "queryDef" and "report" is a queryDef. The
            // match is a case-sensitive substring search anywhere in the text.
            if (text.IndexOf("queryDef") >= 0) return "queryDef";
            if (text.IndexOf("report") >= 0) return "report";
            if (text.IndexOf("netservice") >= 0) return "netservice";
            // Null when none of the three words appears.
            return null;
        }

        [Fact]
        public void ServiceFiles_QueryDefReportNetservice_ReadAndWriteBack()
        {
            string q = File.ReadAllText(Data("clientes.service"));
            queryDef qd = queryDef.Deserialize(q);
            Assert.Equal("queryDef", KindOf(q));
            // Serialized output must still contain the word that identifies its kind, or Provider
            // would misread the file.
            Assert.Equal("queryDef", KindOf(qd.Serialize()));
            foreach (queryDef d in new[] { qd, queryDef.Deserialize(qd.Serialize()) })
            {
                Assert.True(d.authentication); // not given: a session is required
                Assert.Equal("CLIENTES_VER", d.permission);
                Assert.Equal(t_cardinality.datatable, d.cardinality);
                // Lines are joined and line feeds replaced with spaces. The next line removes
                // carriage returns, so "a\r\nb" becomes "a\r b" and then "a b" on either
                // line-ending style.
                string cmd = string.Join(Environment.NewLine, d.sql.Find(x => x.engine == "MY_SQL").Text).Replace("\n", " ");
                Assert.Equal("SELECT sys_pk, codigo, nombre FROM cliente WHERE limite > @limite", cmd.Replace("\r", ""));
            }
            // An explicit authentication="false" and void_exec check that non-default values
            // survive serialization.
            queryDef open = queryDef.Deserialize("<queryDef authentication=\"false\" cardinality=\"void_exec\"><sql engine=\"MY_SQL\">DELETE FROM t</sql></queryDef>");
            Assert.False(open.authentication);
            Assert.False(queryDef.Deserialize(open.Serialize()).authentication);
            Assert.Equal(t_cardinality.void_exec, queryDef.Deserialize(open.Serialize()).cardinality);

            string r = File.ReadAllText(Data("estado_cuenta.service"));
            report rp = report.Deserialize(r);
            Assert.Equal("report", KindOf(r));
            Assert.Equal("report", KindOf(rp.Serialize()));
            foreach (report x in new[] { rp, report.Deserialize(rp.Serialize()) })
            {
                Assert.True(x.authentication);
                Assert.Equal("CLIENTES_EDOCTA", x.permission);
                // The command holds nested markup as text, not as parsed child elements.
                Assert.Equal("<r2x><query>SELECT * FROM cliente</query></r2x>", x.command);
                Assert.NotNull(x.option[0].render);
                Assert.NotNull(x.option[0].output);
                // The stylesheet is kept as a string inside the option.
                Assert.StartsWith("<xsl:stylesheet", x.option[0].xslt);
            }
            // An empty option element leaves render and output null rather than defaulted.
            report plain = report.Deserialize("<report><command>q</command><option /></report>");
            Assert.Null(plain.option[0].render);
            Assert.Null(plain.option[0].output);

            string n = File.ReadAllText(Data("obtener_poliza.service"));
            netService ns = netService.Deserialize(n);
            Assert.Equal("netservice", KindOf(n));
            Assert.Equal("netservice", KindOf(ns.Serialize()));
            foreach (netService s in new[] { ns, netService.Deserialize(ns.Serialize()) })
            {
                Assert.False(s.authentication);
                Assert.Equal("POLIZAS_VER", s.permission);
                Assert.Equal("contabilidad", s.assembly);
                // Namespace and class are separate attributes; joined with a dot they give the
                // full type name.
                Assert.Equal("talnoza.SE.ERP.ServiciosContabilidad.ServicioPoliza", s.@namespace + "." + s.@class);
                Assert.Equal("ObtenerPoliza", s.method);
                // Parameters are one comma-separated string of Name:Type pairs, in order.
                Assert.Equal(new[] { "Key:String", "Encoded:Bool" }, s.parameters.Split(','));
                Assert.Equal("String", s.@return);
            }
        }

        [Fact]
        public void ServicePack_ReadsPermissionPerRequest_AndWritesBack()
        {
            // Packs are written with Serialize and read back through LoadFromFile.
            servicePack sp = servicePack.LoadFromFile(Data("cliente.xsp"));
            string tmp = TempFile();
            try
            {
                File.WriteAllText(tmp, sp.Serialize());
                foreach (servicePack p in new[] { sp, servicePack.LoadFromFile(tmp) })
                {
                    // as Provider.ValidatePermission looks it up
                    Assert.Equal("CLIENTES_VER", p.service.Find(x => x.type.ToString() == "entityRequest").permission);
                    // Each request kind is matched by the text of its type, the way Provider looks
                    // permissions up.
                    Assert.Equal("CLIENTES_ALTA", p.service.Find(x => x.type.ToString() == "insertRequest").permission);
                    // Uses the enum member's name instead of a literal, which the other lines
                    // spell out by hand.
                    Assert.Equal("CLIENTES_EDITA", p.service.Find(x => x.type.ToString() == serviceType.updateRequest.ToString()).permission);
                    Assert.Equal("CLIENTES_BAJA", p.service.Find(x => x.type.ToString() == "deleteRequest").permission);
                }
            }
            finally { File.Delete(tmp); }
        }

        [Fact]
        public void GroupFile_ReadsUsersAndPermission_AndWritesBack()
        {
            // Group files are written with Serialize and read back through LoadFromFile.
            GroupFile gf = GroupFile.LoadFromFile(Data("pdf.permission"));
            string tmp = TempFile();
            try
            {
                File.WriteAllText(tmp, gf.Serialize());
                foreach (GroupFile g in new[] { gf, GroupFile.LoadFromFile(tmp) })
                {
                    // Users are one comma-separated string; only membership is checked, not order.
                    Assert.Contains("contador", g.users.Split(','));
                    Assert.Equal("ARCHIVOS_PDF", g.permission);
                }
            }
            finally { File.Delete(tmp); }
        }
    }
}
