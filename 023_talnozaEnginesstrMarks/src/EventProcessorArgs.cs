namespace talnoza.Engines.strMarks;

/// <summary>
/// חדיךּ חגאכ
/// </summary>
public class EventProcessorArgs: System.EventArgs
{
    /// <summary>
    /// 'רלא חרדלא
    /// </summary>
    public SourceObject Current { get; set; }

    /// <summary>
    /// חדאלנ
    /// </summary>
    public bool Skip { get; set; }

    /// <summary>
    /// םֻק חקק'כ
    /// </summary>
    public string TemplateFileName { get; set; }

    /// <summary>
    /// ןהמ. חקק'כ
    /// </summary>
    public string Code { get; set; }

    /// <summary>
    /// 'טםאװ קאנן
    /// </summary>
    public string CodeBase { get; set; }

    /// <summary>
    /// חמ'פיה לאך,לאַ
    /// </summary>
    public bool flgReplaceCodeBase { get; set; }
}
