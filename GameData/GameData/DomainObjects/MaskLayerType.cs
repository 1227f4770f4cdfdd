namespace GameData.DomainObjects
{
    /// <summary>
    /// Engine layers: CutOutHideOnZoom holds first-person effects hidden while zoomed.
    /// </summary>
    public enum MaskLayerType
    {
        Default = 0,
        CutOutHideOnZoom = 8
    }
}
