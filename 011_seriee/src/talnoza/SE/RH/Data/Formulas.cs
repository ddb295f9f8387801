/*
 * Decides whether a name is a valid identifier: it must not be blank, its first character must be
 * a letter, underscore or @, and the rest may be letters, digits, underscores or @.
 */
using System;
using talnoza.API.DB;

namespace talnoza.SE.RH.Data
{
    public class Formulas
    {
        public static bool IsValidIdentifier(string name)
        {
            if (String.IsNullOrWhiteSpace(name))
                return false;

            // Lowercasing first lets ASCII letters of either case pass; for example, "2x" fails
            // here.
            if (0 > "_abcdefghijklmnopqrstuvwxyz@".IndexOf(name[0].ToString().ToLower()[0]))
                return false;

            foreach (var c in name)
                if (0 > "_abcdefghijklmnopqrstuvwxyz@0123456789".IndexOf(c.ToString().ToLower()[0]))
                    return false;

            return true;
        }
    }
}
