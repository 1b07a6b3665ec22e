/// <summary>
/// Five value kinds, bool, float, int, long and string, numbered 0 to 4.
/// </summary>
public enum PrefsBackupTypes
{
    BOOL,
    FLOAT,
    INT,
    LONG,
    STRING
}
