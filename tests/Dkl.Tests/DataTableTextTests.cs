/*
 * Checks that dkl.DataTable's text form survives a round trip. Instance ToString is read back both
 * through CreateFromString and by FromString into an existing table. Column types, DBNull, empty
 * strings, decimal scale and typed Properties, including a null value, must all come back
 * unchanged. The static ToString on a plain System.Data.DataTable is read back the same way.
 */
using System;
using System.Data;
using Xunit;

namespace Dkl.Tests
{
    public class DataTableTextTests
    {
        [Fact]
        public void TextKeepsColumnTypesDBNullAndTypedProperties()
        {
            var t = new dkl.DataTable { TableName = "nomina" };
            t.Columns.Add("id", typeof(int));
            t.Columns.Add("texto", typeof(string));
            t.Columns.Add("Debe", typeof(decimal));
            t.Columns.Add("fecha", typeof(DateTime));
            t.Columns.Add("activo", typeof(bool));
            t.Columns.Add("tasa", typeof(double));
            // A string that looks like a date must stay the same string.
            t.Rows.Add(1, "2024-01-31T10:00:00", 10.50m, new DateTime(2024, 1, 31, 8, 15, 0), true, 0.1);
            // An empty string and DBNull must stay distinct after reading.
            t.Rows.Add(2, "", DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value);
            t.Properties["inicio"] = new DateTime(2024, 1, 1);
            // The scale 4 of 1234.5600m is not checked by equality below, since decimal comparison
            // ignores trailing zeros.
            t.Properties["Debe"] = 1234.5600m;
            t.Properties["Tipo"] = 3;
            t.Properties["Concepto"] = "Póliza \"uno\"";
            t.Properties["Aplicada"] = false;
            // A key with a null value must be kept as a key.
            t.Properties["Notas"] = null;

            // CreateFromString returns a base type, hence the cast.
            var back = (dkl.DataTable)dkl.DataTable.CreateFromString(t.ToString());
            var again = new dkl.DataTable();
            // FromString fills an instance that already exists; both read paths must agree.
            again.FromString(back.ToString());

            foreach (var r in new[] { back, again })
            {
                Assert.Equal("nomina", r.TableName);
                Assert.Equal(new[] { typeof(int), typeof(string), typeof(decimal), typeof(DateTime), typeof(bool), typeof(double) },
                    new[] { r.Columns[0].DataType, r.Columns[1].DataType, r.Columns[2].DataType, r.Columns[3].DataType, r.Columns[4].DataType, r.Columns[5].DataType });
                Assert.Equal(2, r.Rows.Count);
                // Compares every cell, including the date-like string, the DateTime and the double
                // 0.1.
                Assert.Equal(t.Rows[0].ItemArray, r.Rows[0].ItemArray);
                // The text "10.50" shows the column value kept its scale, not just its value.
                Assert.Equal("10.50", r.Rows[0]["Debe"].ToString());
                Assert.Equal("", r.Rows[1]["texto"]);
                for (int i = 2; i < 6; i++) Assert.Equal(DBNull.Value, r.Rows[1][i]);

                Assert.Equal(new DateTime(2024, 1, 1), (DateTime)r.Properties["inicio"]);
                Assert.Equal(1234.5600m, (decimal)r.Properties["Debe"]);
                Assert.Equal(3, (int)r.Properties["Tipo"]);
                Assert.Equal("Póliza \"uno\"", r.Properties["Concepto"]);
                Assert.Equal(false, r.Properties["Aplicada"]);
                Assert.True(r.Properties.ContainsKey("Notas"));
                Assert.Null(r.Properties["Notas"]);
                // An absent key reads as null instead of throwing.
                Assert.Null(r.Properties["missing"]);
                // Six entries: "Notas" is counted, and the lookup of "missing" added nothing.
                Assert.Equal(6, r.Properties.Count);
            }
        }

        [Fact]
        public void StaticToStringOfPlainDataTableReadsBack()
        {
            var plain = new System.Data.DataTable("ccontable");
            plain.Columns.Add("Sys_PK", typeof(long));
            plain.Columns.Add("Codigo", typeof(string));
            plain.Columns.Add("Saldo", typeof(decimal));
            plain.Rows.Add(7L, "1101", -25.75m);

            // The static overload takes a plain System.Data.DataTable with no Properties.
            var back = (dkl.DataTable)dkl.DataTable.CreateFromString(dkl.DataTable.ToString(plain));

            Assert.Equal("ccontable", back.TableName);
            Assert.Equal(typeof(long), back.Columns["Sys_PK"].DataType);
            // "saldo" finds "Saldo" because ADO.NET column lookup falls back to a case-insensitive
            // match.
            Assert.Equal(typeof(decimal), back.Columns["saldo"].DataType);
            Assert.Equal(new object[] { 7L, "1101", -25.75m }, back.Rows[0].ItemArray);
            Assert.Empty(back.Properties);
        }
    }
}
