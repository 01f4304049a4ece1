/// <summary>
/// What a stroke of TexturePainterNew stamps: coloured brush entities or decal entities.
/// </summary>
public enum PainterBrushMode
{
    Paint,
    Decal
}
