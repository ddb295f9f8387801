namespace talnoza.Engines.strMarks;

/// <summary>
/// חדיךּ טל'ץ חלךּ
/// </summary>
public class EventPropertySet: EventProcessorArgs
{
    /// <summary>
    /// 'םֿגע חלךּ
    /// </summary>
    public string PropertyName { get; set; }

    /// <summary>
    /// 'רלא חלךּ
    /// </summary>
    public string PropertyValue { get; set; }
}
