/*
 * Entity mapped to table sys_temp_permissions with five fields: current user, authorizing user,
 * permission, a used flag and a message. The constructor registers each field and limits the
 * string sizes. The typed properties read and write through the entity indexer, so each value
 * lives in its field object. The clone overrides make copies come out as this type.
 */
using System;
using talnoza.Data.DataModel;
using talnoza.Data.DataAccess;

namespace talnoza.Services
{
   public class temp_permissions : talnoza.Data.DataModel.Entity
   {

      public temp_permissions()
         : base()
      {
         table = "sys_temp_permissions";
         // Each string field is added first, then a double cast reaches its definition so its size
         // can be set, here 120.
         addField(fieldTypes.String, "currUser", false);
         ((stringFieldDef)(stringField)(this["currUser"])).size = 120;
         addField(fieldTypes.String, "authUser", false);
         ((stringFieldDef)(stringField)(this["authUser"])).size = 120;
         addField(fieldTypes.String, "permission", false);
         ((stringFieldDef)(stringField)(this["permission"])).size = 32;
         // The bool field gets no size, and its property is Boolean?, so null is a possible value.
         addField(fieldTypes.Bool, "used", false);
         addField(fieldTypes.String, "message", false);
         ((stringFieldDef)(stringField)(this["message"])).size = 500;
      }
      public String currUser
      {
         get { return ((stringField)(this["currUser"])).value; }
         set { ((stringField)(this["currUser"])).value = value; }
      }
      public String authUser
      {
         get { return ((stringField)(this["authUser"])).value; }
         set { ((stringField)(this["authUser"])).value = value; }
      }
      public String permission
      {
         get { return ((stringField)(this["permission"])).value; }
         set { ((stringField)(this["permission"])).value = value; }
      }
      public Boolean? used
      {
         get { return ((boolField)(this["used"])).value; }
         set { ((boolField)(this["used"])).value = value; }
      }
      public String message
      {
         get { return ((stringField)(this["message"])).value; }
         set { ((stringField)(this["message"])).value = value; }
      }
      /// <summary>
      /// Passes a fresh temp_permissions so the base copy keeps the derived type.
      /// </summary>
      override public object clone()
      { return base.clone(new temp_permissions()); }
      override public object clone(object newobject)
      { return base.clone(newobject); }
   }
}
