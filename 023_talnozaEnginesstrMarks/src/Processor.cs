/*
 * Fills a text template from a tree of SourceObject values and writes the result to a file. Build
 * loads the input into Result and substitutes GlobalMarks. CreateReplaceMap then cuts each marked
 * expression (Mark followed by '<' or by Mark, up to '>') out of the text and leaves a unique
 * token in its place. ApplySourceObject resolves each token as a default directive, a property
 * lookup or a foreach block; a foreach block renders sub-templates from TemplatePath for each
 * child object by calling ApplySourceObject recursively. Before and after events let handlers
 * skip, change values, or append to or replace the generated text.
 */
namespace talnoza.Engines.strMarks;

/// <summary>
/// חכקק
/// </summary>
public class Processor
{

    /// <summary>
    /// טל'ץ
    /// </summary>
    public void Build(SourceObject sourceItem, string inFile, string outFile, System.Text.Encoding encoding)
    {
        // Result is loaded first because the parameterless ReplaceGlobalMarks reads and writes
        // Result rather than a local.
        CurrentMap = null;
        Result = System.IO.File.ReadAllText(inFile);


        // Global marks are substituted before tokenizing, so any marked expression inside a global
        // value is parsed as if it were written in the template itself.
        ReplaceGlobalMarks();

        string code = Result;

        // CreateReplaceMap rewrites code in place, leaving tokens where expressions were;
        // ApplySourceObject then replaces those tokens using the returned map.
        CurrentMap = CreateReplaceMap(ref code);
         
         
        ApplySourceObject(sourceItem, CurrentMap, ref code);

        Result = code;
        // The finished text also stays in Result after the file is written.
        System.IO.File.WriteAllText(outFile, Result, encoding);
    }
    
    /// <summary>
    /// Registers every default directive found in the map on obj before any property is looked up,
    /// so a directive placed anywhere in a template also applies to properties earlier in it. The
    /// defaults stay on the SourceObject and are seen by later templates rendered against the same
    /// object.
    /// </summary>
    private void ApplyDirectives(SourceObject obj, System.Collections.Generic.Dictionary<string, string> map)
    {
        System.Collections.Generic.HashSet<string> keysToRemove = new System.Collections.Generic.HashSet<string>();

        foreach (var kv in map)
        {

            // A directive that throws, for example because it is too short for the Substring
            // calls, is ignored and is not added to keysToRemove.
            try
            {
                //yes. there is directive
                if (kv.Value.Trim().IndexOf(Mark) == 0)
                {
                    // A directive is detected by Mark. After "default",
                    // the first non-blank char and the last char are dropped, leaving
                    // "name|source" or "name=text".
                    if (kv.Value.Substring(1).ToLower().IndexOf("default") == 0)
                    {
                        // Worked example: "#default:Title|Name>" becomes ":Title|Name>" after the
                        // two Substring calls, then "Title|Name>" after trimming and dropping the
                        // first character; the next line drops the '>' to give "Title|Name".
                        string de = kv.Value.Substring(1).Substring(7).Trim().Substring(1);
                        de = de.Substring(0, de.Length - 1);

                        // '|' is checked before '='. IndexOf > 0 requires a non-empty name before
                        // the separator. With '|', the value names another property to fall back
                        // to, and only the text between the first and second '|' is kept.
                        if (de.IndexOf('|') > 0)
                        {
                            default_property dp = new default_property();
                            dp.name = de.Split('|')[0].Trim();
                            dp.value = de.Split('|')[1].Trim();

                            obj.default_property_values[dp.name] = dp;
                        }
                        else if (de.IndexOf('=') > 0)
                        {
                            // With '=', the text after it is a constant that is kept untrimmed;
                            // any text after a second '=' is dropped.
                            default_property dp = new default_property();
                            dp.name = de.Split('=')[0].Trim();
                            dp.value = de.Split('=')[1];
                            dp.is_constant = true;
                            obj.default_property_values[dp.name] = dp;
                        }

                        //remove from data any directives
                        keysToRemove.Add(kv.Key);
                    }
                }
            }
            catch (System.Exception)
            {

            }
        }

        // Blanking is deferred because a Dictionary's values cannot be changed while it is being
        // enumerated.
        foreach (var key in keysToRemove) map[key] = "";
    }
    /// <summary>
    /// —'לס
    /// </summary>
    public void ApplySourceObject(SourceObject source, System.Collections.Generic.Dictionary<string, string> map, ref string code)
    {
        ApplyDirectives(source, map);

        foreach (System.Collections.Generic.KeyValuePair<string, string> kv in map)
        {
            // Blank values, including directives blanked by ApplyDirectives, simply erase their
            // token.
            if (string.IsNullOrWhiteSpace(kv.Value))
            {
                code = code.Replace(kv.Key, "");
                continue;
            }






            //this is a property request
            if (kv.Value[0] == '<')
            {
                SourceObject sourceObj = source;

                // Strips the surrounding '<' and '>': the value "<!Name>" gives the key "!Name".
                string key = kv.Value.Substring(1, kv.Value.Length - 2);
                string val = null;

                bool flgWasExplicit = false;
                // Each leading '!' moves one level up Parent, so "!!Name" reads Name from the
                // grandparent. If the root is reached, the walk stops there and the lookup uses
                // whatever key remains.
                while (key.Trim().IndexOf('!') == 0)
                {
                    key = key.Substring(1);
                    flgWasExplicit = true;
                    if (sourceObj.Parent == null)
                    {
                        System.Diagnostics.Debug.WriteLine("Error. `" + key + "` does not have parent");
                        break;
                    }
                    sourceObj = sourceObj.Parent;
                }


                if (sourceObj.Properties.ContainsKey(key)) val = sourceObj.Properties[key];
                else
                {
                    // Defaults are consulted only for keys without '!'. A non-constant default
                    // reads the named property from the same object, not from its parents. If
                    // nothing is found, val stays null and this token is left unreplaced.
                    if (!flgWasExplicit)
                        //if not found - search second deafult
                        if (sourceObj.default_property_values.ContainsKey(key))
                        {
                            if (sourceObj.default_property_values[key].is_constant) val = sourceObj.default_property_values[key].value;
                            else
                            {
                                if (sourceObj.Properties.ContainsKey(sourceObj.default_property_values[key].value))
                                    val = sourceObj.Properties[sourceObj.default_property_values[key].value];
                            }

                        }
                }

                if (val != null)
                {

                    // A BeforePropertySet handler can set Skip to leave the token in place, change
                    // PropertyValue to alter what is substituted, or set Code to append text to
                    // the whole output.
                    EventPropertySet args = new EventPropertySet();
                    args.Current = sourceObj;
                    args.PropertyName = key;
                    args.PropertyValue = val;
                    args.CodeBase = null;
                    RaiseBeforePropertySet(args);

                    if (!args.Skip)
                    {
                        if (!string.IsNullOrWhiteSpace(args.Code)) code += args.Code;

                        code = code.Replace(kv.Key, args.PropertyValue);

                        args.Code = null;
                        // AfterPropertySet handlers see the text after substitution in CodeBase.
                        // Their Code is appended, or replaces the whole text when
                        // flgReplaceCodeBase is set.
                        args.CodeBase = code;
                        args.flgReplaceCodeBase = false;
                        RaiseAfterPropertySet(args);

                        if (!string.IsNullOrWhiteSpace(args.Code))
                            if (args.flgReplaceCodeBase) code = args.Code;
                            else code += args.Code;
                    }

                }

            }
            else if (kv.Value[0] == Mark)
            {
                //this is foreach request
                if (kv.Value.ToLower().IndexOf(Mark + "foreach") >= 0)
                {
                    // Example: "#foreach a.tpl:Kind>" skips Mark, "foreach" and one separator
                    // character, drops the '>', and gives "a.tpl:Kind". With one part, the same
                    // template is used for every child; with two parts, each child chooses its
                    // template. Other part counts match no case, so the token stays.
                    string[] ar = kv.Value.Substring("foreach".Length + 2, kv.Value.Length - "foreach".Length - 3).Split(':');

                    string templateFileName = null;
                    string templateContent = null;
                    string subResult = null;

                    switch (ar.Length)
                    {
                        case 1:

                            //get the subtemplate

                            templateFileName = System.IO.Path.Combine(TemplatePath, ar[0].Trim());
                            // Read once and shared by all children; there is no existence check,
                            // so a missing file throws out of ApplySourceObject.
                            templateContent = System.IO.File.ReadAllText(templateFileName);

                            //aggregate all of sub-products


                            subResult = null;
                            // Children are rendered in the dictionary's enumeration order. The
                            // recursive call uses the child as its source, so a nested foreach
                            // goes one level deeper and '!' climbs back up.
                            foreach (var kvp in source.Objects)
                            {

                                string content = templateContent;

                                EventProcessorArgs args = new EventProcessorArgs();
                                args.Current = kvp.Value;
                                args.Skip = false;
                                args.TemplateFileName = ar[0].Trim();
                                args.CodeBase = null;
                                RaiseBeforeApplyTemplate(args);

                                // Code from the before handler is appended before Skip is checked;
                                // if a handler renamed the template, the file is reread below and
                                // that appended text is replaced too.
                                if (!string.IsNullOrWhiteSpace(args.Code)) content += args.Code;

                                if (!args.Skip)
                                {
                                    if (args.TemplateFileName != ar[0].Trim()) content = System.IO.File.ReadAllText(System.IO.Path.Combine(TemplatePath, args.TemplateFileName));

                                    // Each child copy gets its own global substitution and its own
                                    // map, because tokens come from that copy's CreateReplaceMap
                                    // call.
                                    ReplaceGlobalMarks(ref content);
                                    System.Collections.Generic.Dictionary<string, string> dict = CreateReplaceMap(ref content);


                                    ApplySourceObject(kvp.Value, dict, ref content);
                                    args = new EventProcessorArgs();
                                    args.Current = kvp.Value;
                                    args.Skip = false;
                                    args.TemplateFileName = ar[0].Trim();
                                    args.flgReplaceCodeBase = false;
                                    args.CodeBase = content;
                                    // The after handler receives the name written in the
                                    // expression, even if a before handler changed
                                    // TemplateFileName.
                                    RaiseAfterApplyTemplate(args);

                                    if (!string.IsNullOrWhiteSpace(args.Code))
                                        if (args.flgReplaceCodeBase) content = args.Code;
                                        else content += args.Code;

                                    // subResult starts null, and null + "\r\n" + content gives
                                    // "\r\n" + content, so every rendered child is preceded by
                                    // CRLF. If nothing is rendered, subResult stays null and
                                    // Replace with null removes the token.
                                    subResult += "\r\n" + content;
                                }

                            }
                            //replace the result
                            code = code.Replace(kv.Key, subResult);

                            break;
                        case 2:

                            //aggregate all of sub-products


                            subResult = null;
                            foreach (var kvp in source.Objects)
                            {
                                // Children without the property named by ar[1] (not trimmed) are
                                // skipped. '*' is replaced by that property's value: "row_*.tpl"
                                // with Kind "text" gives "row_text.tpl".
                                if (kvp.Value.Properties.ContainsKey(ar[1]))
                                {
                                    //get the subtemplate
                                    templateFileName = System.IO.Path.Combine(TemplatePath, ar[0].Trim().Replace("*", kvp.Value.Properties[ar[1]]));

                                    // A child whose template file does not exist is skipped
                                    // silently.
                                    if (System.IO.File.Exists(templateFileName))
                                    {
                                        EventProcessorArgs args = new EventProcessorArgs();
                                        args.Current = kvp.Value;
                                        args.Skip = false;
                                        args.TemplateFileName = System.IO.Path.GetFileName(templateFileName);
                                        args.CodeBase = null;
                                        RaiseBeforeApplyTemplate(args);

                                        if (!args.Skip)
                                        {
                                            // Unlike the one-part case, Code from the before
                                            // handler is appended after the file is read, so it is
                                            // kept even when the template is renamed.
                                            if (args.TemplateFileName != System.IO.Path.GetFileName(templateFileName)) templateFileName = System.IO.Path.Combine(TemplatePath, args.TemplateFileName);

                                            templateContent = System.IO.File.ReadAllText(templateFileName);


                                            string content = templateContent;
                                            if (!string.IsNullOrWhiteSpace(args.Code)) content += args.Code;

                                            ReplaceGlobalMarks(ref content);

                                            System.Collections.Generic.Dictionary<string, string> dict = CreateReplaceMap(ref content);


                                            ApplySourceObject(kvp.Value, dict, ref content);
                                            args = new EventProcessorArgs();
                                            args.Current = kvp.Value;
                                            args.Skip = false;
                                            args.TemplateFileName = System.IO.Path.GetFileName(templateFileName);
                                            args.flgReplaceCodeBase = false;
                                            args.CodeBase = content;
                                            RaiseAfterApplyTemplate(args);

                                            if (!string.IsNullOrWhiteSpace(args.Code))
                                                if (args.flgReplaceCodeBase) content = args.Code;
                                                else content += args.Code;

                                            subResult += "\r\n" + content;
                                        }

                                    }
                                }
                            }

                            //replace the result
                            code = code.Replace(kv.Key, subResult);
                            break;
                    }





                }
            }
        }
    }
    /// <summary>
    /// —'לס
    /// </summary>
    private System.Collections.Generic.Dictionary<string, string> CreateReplaceMap(ref string text)
    {
        System.Collections.Generic.Dictionary<string, string> replaceMap = new System.Collections.Generic.Dictionary<string, string>();

        for (int i = 0; i < text.Length; i++)
        {
            // Only Mark followed by Mark or openBlock starts an expression; any other Mark is left
            // in place.
            if (text[i] == Mark && i < text.Length - 1)
            {
                if (text[i + 1] == Mark || text[i + 1] == openBlock)
                {
                    int j = 1;
                    // Tokens are "%", 32 hex digits and "%" (34 characters), so they are unique
                    // within and across calls.
                    string key = "%" + System.Guid.NewGuid().ToString("N") + "%";
                    string val = null;


                    while (i + j < text.Length && text[i + j] != closeBlock) j++;
                    // If no closing '>' follows, scanning of the rest of the text stops; the
                    // tokens made so far stay in the map.
                    if (i + j >= text.Length) break;

                    //extract the mark expression from main string
                    val = text.Substring(i + 1, j);

                    //replance the expession with a unique key
                    text = text.Substring(0, i) + key + text.Substring(j + i + 1);

                    //add it to the mapping
                    replaceMap.Add(key, val);

                    //skip the generated key from anymore parse
                    i += key.Length - 1;
                }
            }
        }

        return replaceMap;
    }

    /// <summary>
    /// The property events fire once for each resolved property; the template events fire once for
    /// each child rendered by a foreach block.
    /// </summary>
    public event System.EventHandler<EventPropertySet> BeforePropertySet;
    public event System.EventHandler<EventPropertySet> AfterPropertySet;
    
    public event System.EventHandler<EventProcessorArgs> BeforeApplyTemplate;
    public event System.EventHandler<EventProcessorArgs> AfterApplyTemplate;

    /// <summary>
    /// The raise methods are virtual so a subclass can intercept the events without subscribing.
    /// </summary>
    public virtual void RaiseBeforePropertySet(EventPropertySet e)
    {
        BeforePropertySet?.Invoke(this, e);
    }
    public virtual void RaiseAfterPropertySet(EventPropertySet e)
    {
        AfterPropertySet?.Invoke(this, e);
    }
    
    public virtual void RaiseBeforeApplyTemplate(EventProcessorArgs e)
    {
        BeforeApplyTemplate?.Invoke(this, e);
    }
    public virtual void RaiseAfterApplyTemplate(EventProcessorArgs e)
    {
        AfterApplyTemplate?.Invoke(this, e);
    }

    /// <summary>
    /// ןיט'ךאגלץ חהמ'פיעוס
    /// </summary>
    public System.Collections.Generic.Dictionary<string, string> GlobalMarks { get; set; }

    
    /// <summary>
    /// ליחוס חרדל
    /// </summary>
    public string TemplatePath { get; set; }

    /// <summary>
    /// —'ןץ הןמ'
    /// </summary>
    public char Mark { get; set; }

    /// <summary>
    /// צהחס טל'ץ הגקמ'ק 'ילר'טלגיל         
    /// </summary>
    private const char openBlock = '<';
    /// <summary>
    /// —'ןץ חקץה
    /// </summary>
    private const char closeBlock = '>';
    /// <summary>
    /// Holds the top-level map from the latest Build; it is reset at the start of each call.
    /// </summary>
    private System.Collections.Generic.Dictionary<string, string> CurrentMap;
    public string Result { get; set; }

    /// <summary>
    /// ס'ףוެ
    /// </summary>
    public Processor()
    {
        // GlobalMarks starts empty. Its keys are written without Mark, and Mark is prefixed when
        // they are matched.
        GlobalMarks = new System.Collections.Generic.Dictionary<string, string>();
        // The default Mark is '#', which is also used when directives are
        // detected.
        Mark = '#';
    }

    /// <summary>
    /// טל'ץ ןיטהלאώ חהמ'פיעוס
    /// </summary>
    public void ReplaceGlobalMarks()
    {
        // Works on Result, so Result must already hold text, as Build ensures.
        string code = Result;
        ReplaceGlobalMarks(ref code);
        Result = code;
    }

    /// <summary>
    /// טל'ץ ןיטהלאώ חהמ'פיעוס
    /// </summary>
    public void ReplaceGlobalMarks(ref string code)
    {
        // Replaces are applied in the dictionary's enumeration order. For example, the key "Year"
        // replaces "#Year"; if "A" comes before "AB", then "#AB" becomes A's value followed by
        // "B".
        foreach (var kv in GlobalMarks) code = code.Replace(Mark + kv.Key, kv.Value);
    }
}
