namespace ZenmeRia
{
    /// <summary>
    /// Stored in GameData.dx_version by name. DirectX is the DirectX 11 default.
    /// </summary>
    public enum GraphicEngine
    {
        DirectX,
        DirectX12
    }
}
