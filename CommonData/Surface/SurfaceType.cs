namespace Common.Data.Surface
{
    /// <summary>
    /// Numbered as the red channel of a surface texture (0-255); signed, since -10000 means none found.
    /// </summary>
    public enum SurfaceType
    {
        undefined,
        player,
        dirt,
        metal,
        concrete
    }
}
