/// <summary>
/// Declares two segment selection options: RoundRobin (0) and Random (1).
/// </summary>
public enum SegmentSelectionMode
{
    RoundRobin,
    Random
}
