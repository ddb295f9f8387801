/*
 * Tests Manipulation against the fixture database: save and load, version checks between two
 * sessions, entity locks, soft delete then removal, and an entity with child rows saved in one
 * transaction. Two Access objects logged in as the same user act as the two sessions. Invoice and
 * Line build ad hoc entities for tables the transaction test creates. Their factories tell load
 * how to build the referenced and child objects.
 */
using System;
using talnoza.Data.DataAccess;
using talnoza.Data.DataModel;
using talnoza.Login.Model;
using Xunit;

namespace Data.Tests
{
    [Collection("db")]
    public class ManipulationTests
    {
        private readonly DbFixture fx;
        public ManipulationTests(DbFixture fx) { this.fx = fx; }

        private Access LoggedIn()
        {
            Access a = fx.Open();
            Assert.True(a.logIn("ana", "secreta", "127.0.0.1"), DbFixture.Err(a));
            return a;
        }

        [Fact]
        public void UserIsSavedLoadedChangedLockedAndDeleted()
        {
            Access a = LoggedIn(), b = LoggedIn();
            Manipulation ma = (Manipulation)a.getDataManipulation(), mb = (Manipulation)b.getDataManipulation();

            // The 5000-character notes check that long text is saved and loaded whole.
            tuser u = new tuser { userid = "luis", username = "Luis", notes = new string('n', 5000) };
            Assert.True(ma.save(u), DbFixture.Err(a));
            Assert.True(u.sys_pk > 0);
            // save assigns sys_pk and leaves the entity clean.
            Assert.False(u.isdirty);

            tuser l = new tuser();
            Assert.True(mb.load(l, u.sys_pk), DbFixture.Err(b));
            Assert.Equal("Luis", l.username);
            Assert.Equal(5000, l.notes.Length);
            Assert.Equal(u.sys_guid, l.sys_guid);
            // A field never assigned loads as null.
            Assert.Null(l.locked);
            Assert.False(l.isdirty);

            l.username = "Luis B";
            Assert.True(mb.save(l), DbFixture.Err(b));
            // b's save raises the version to 1 while u still holds the old one. a's save is
            // refused without an exception, and reloading by guid brings in b's value.
            Assert.Equal(1, l.sys_recver);
            u.username = "Luis A";
            Assert.False(ma.save(u));                       // stale version: changed by the other session
            Assert.Null(a.LastException.Exception);
            Assert.True(ma.load(u, u.sys_guid), DbFixture.Err(a));
            Assert.Equal("Luis B", u.username);

            // lockEntity returns a lock id, and asking again from the same session returns the
            // same id. checkLock is true only for the owning session.
            int lockId = mb.lockEntity("tuser", u.sys_pk);
            Assert.True(lockId > 0, DbFixture.Err(b));
            Assert.Equal(lockId, mb.lockEntity("tuser", u.sys_pk));
            Assert.True(mb.checkLock(lockId, "tuser"));
            Assert.False(ma.checkLock(lockId, "tuser"));
            // The other session gets 0 and an exception. Its save then fails with a message
            // containing "bloqueado", its delete fails, and it cannot free b's lock.
            Assert.Equal(0, ma.lockEntity("tuser", u.sys_pk));
            Assert.NotNull(a.LastException.Exception);
            u.username = "Luis C";
            Assert.False(ma.save(u));
            Assert.Contains("bloqueado", ((Exception)a.LastException.Exception).Message);
            Assert.False(ma.delete("tuser", u.sys_pk));
            Assert.False(ma.freeEntity(lockId));

            l.username = "Luis D";
            // The owner saves through its lock id, then frees it, after which checkLock is false.
            Assert.True(mb.save(l, lockId), DbFixture.Err(b));
            Assert.True(mb.freeEntity(lockId));
            Assert.False(mb.checkLock(lockId, "tuser"));

            // load also accepts a where condition in place of a key.
            Assert.True(ma.load(u, "userid='luis'"), DbFixture.Err(a));
            Assert.Equal("Luis D", u.username);
            // delete only marks sys_deleted and the row still loads. remove erases it, and a
            // second remove returns false.
            Assert.True(ma.delete("tuser", u.sys_pk), DbFixture.Err(a));
            Assert.True(ma.load(u, u.sys_pk));
            Assert.True(u.sys_deleted);
            Assert.True(ma.remove("tuser", u.sys_pk), DbFixture.Err(a));
            Assert.False(ma.load(u, u.sys_pk));
            Assert.False(ma.remove("tuser", u.sys_pk));
            a.logOut(); b.logOut(); a.disconnect(); b.disconnect();
        }

        [Fact]
        public void LocksOfAClosedSessionDoNotBlock()
        {
            Access a = LoggedIn(), b = LoggedIn();
            Manipulation ma = (Manipulation)a.getDataManipulation(), mb = (Manipulation)b.getDataManipulation();
            usergroup g = new usergroup();
            ((stringField)g["groupid"]).value = "LCK";
            ((stringField)g["description"]).value = "Bloqueos";
            Assert.True(ma.save(g), DbFixture.Err(a));
            Assert.True(ma.lockEntity("usergroup", g.sys_pk) > 0, DbFixture.Err(a));
            Assert.False(mb.delete("usergroup", g.sys_pk));
            // Once a logs out, its lock no longer blocks b's delete and remove.
            a.logOut();
            Assert.True(mb.delete("usergroup", g.sys_pk), DbFixture.Err(b));
            Assert.True(mb.remove("usergroup", g.sys_pk), DbFixture.Err(b));
            b.logOut(); a.disconnect(); b.disconnect();
        }

        /// <summary>
        /// "factura" is stored in t_factura. NewItem builds each line, and NewObjectbyType builds a
        /// tuser for "tuser" and a line for any other type.
        /// </summary>
        private static Entity Invoice()
        {
            Entity f = new Entity("factura", "t_factura");
            f.addField(fieldTypes.String, "folio", true, false);
            f.addField(fieldTypes.Decimal, "total", false, false);
            f.addField(fieldTypes.Date, "fecha", false, false);
            f.addField(fieldTypes.Entity, "cliente", false, false);
            ((entityField)f["cliente"]).entity = "tuser";
            Childs c = (Childs)f.addField(fieldTypes.Collection, "lineas", false, false);
            c.childsEntityType = "linea";
            c.childsEntityFKey = "factura";
            c.NewItem = Line;
            f.NewObjectbyType = t => t == "tuser" ? new tuser() : (object)Line();
            return f;
        }

        private static object Line()
        {
            Entity l = new Entity("linea", "t_linea");
            l.addField(fieldTypes.Entity, "factura", true, false);
            l.addField(fieldTypes.String, "concepto", false, false);
            l.addField(fieldTypes.Int, "cantidad", false, false);
            l.addField(fieldTypes.Time, "hora", false, false);
            return l;
        }

        private static Entity NewLine(string concepto, int cantidad)
        {
            // The time value carries a date part, and load returns the same full value, as the
            // assertion after the Level2 load shows.
            Entity l = (Entity)Line();
            ((stringField)l["concepto"]).value = concepto;
            ((intField)l["cantidad"]).value = cantidad;
            ((timeField)l["hora"]).value = new DateTime(1753, 1, 1, 14, 5, 9);
            return l;
        }

        [Fact]
        public void EntityWithChildsIsSavedAndLoadedInOneTransaction()
        {
            Access a = LoggedIn();
            Definition d = (Definition)a.getDataDefinition();
            Manipulation m = (Manipulation)a.getDataManipulation();
            Entity f = Invoice();
            // Fields go to addFields in the entity's enumeration order. The reference field gets a
            // column, the collection field does not.
            Assert.True(d.createTable("t_factura") && d.addFields("t_factura", new System.Collections.Generic.List<object>(ToList(f))), DbFixture.Err(a));
            Assert.True(d.createTable("t_linea") && d.addFields("t_linea", new System.Collections.Generic.List<object>(ToList((Entity)Line()))), DbFixture.Err(a));
            Assert.True(d.fieldExist("t_linea", "factura") && !d.fieldExist("t_factura", "lineas"));

            ((stringField)f["folio"]).value = "A-1";
            ((decimalField)f["total"]).value = 10.5m;
            ((dateField)f["fecha"]).value = new DateTime(2024, 2, 29);
            tuser cli = new tuser();
            Assert.True(m.load(cli, fx.AnaPk));
            ((entityField)f["cliente"]).value = cli;
            Childs lineas = (Childs)f["lineas"];
            lineas.add(NewLine("uno", 1));
            lineas.add(NewLine("dos", 2));
            // One save stores the invoice and both new lines, with the cliente reference set to
            // the loaded user.
            Assert.True(m.save(f), DbFixture.Err(a));

            Entity g = Invoice();
            // Level2 loads the lines and the full tuser, and each line's factura refers to g
            // itself.
            Assert.True(m.load(g, f.sys_pk, loadLevel.Level2), DbFixture.Err(a));
            Assert.Equal(10.5m, ((decimalField)g["total"]).value);
            Assert.Equal(new DateTime(2024, 2, 29), ((dateField)g["fecha"]).value);
            Assert.Equal("ana", ((tuser)((entityField)g["cliente"]).value).userid);
            Childs gl = (Childs)g["lineas"];
            Assert.Equal(2, gl.count);
            Entity first = (Entity)gl[0];
            Assert.Equal("uno", ((stringField)first["concepto"]).value);
            Assert.Equal(new DateTime(1753, 1, 1, 14, 5, 9), ((timeField)first["hora"]).value);
            Assert.Same(g, ((entityField)first["factura"]).value);
            Assert.False(g.isdirty);

            // Deletes the first line by guid and changes the second.
            gl.delete(first.sys_guid);
            ((intField)((Entity)gl[0])["cantidad"]).value = 5;
            Entity tres = NewLine(new string('x', 200), 3);  // longer than its column: the save fails midway
            gl.add(tres);
            int rv = g.sys_recver;
            // The failed save leaves sys_recver and the new line's pk as they were. The fixed
            // retry then stores the delete, the change and the new line together.
            Assert.False(m.save(g));
            Assert.NotNull(a.LastException.Exception);
            Assert.Equal(rv, g.sys_recver);
            Assert.Equal(0, tres.sys_pk);
            ((stringField)tres["concepto"]).value = "tres";
            Assert.True(m.save(g), DbFixture.Err(a));

            Entity h = Invoice();
            Assert.True(m.load(h, f.sys_guid, loadLevel.Level2), DbFixture.Err(a));
            Childs hl = (Childs)h["lineas"];
            Assert.Equal(2, hl.count);
            Assert.Equal(5, ((intField)((Entity)hl[0])["cantidad"]).value);
            Assert.Equal("tres", ((stringField)((Entity)hl[1])["concepto"]).value);

            Entity k = Invoice();
            // Level1 leaves the collection empty and the reference as an Uncompleted entity
            // holding only its pk.
            Assert.True(m.load(k, f.sys_pk, loadLevel.Level1));
            Assert.Equal(0, ((Childs)k["lineas"]).count);
            Assert.Equal(loadLevel.Uncompleted, ((Entity)((entityField)k["cliente"]).value).LoadLevel);
            Assert.Equal(fx.AnaPk, ((Entity)((entityField)k["cliente"]).value).sys_pk);
            a.logOut(); a.disconnect();
        }

        /// <summary>
        /// Yields each field object of the entity, which addFields takes as its column list.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<object> ToList(Entity e)
        {
            foreach (object o in e) yield return o;
        }
    }
}
