/// <summary>
/// Immutable carrier for a zone's offset, set only through the constructor.
/// </summary>
public class ChangeCameraOffsetActionArgs
{
    public ChangeCameraOffsetActionArgs(float offsetDiff)
    {
        OffsetDiff = offsetDiff;
    }

    public float OffsetDiff { get; private set; }
}
