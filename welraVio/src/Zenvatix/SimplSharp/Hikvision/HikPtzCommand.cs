/*
 * Two enums list camera movement, zoom and preset commands and their parameters, numbered from
 * zero in declaration order.
 */
namespace Zenvatix.SimplSharp.Hikvision
{
    public enum HikPtz
    {
        Up,
        Down,
        TiltStop,
        Left,
        Right,
        PanStop,
        ZoomIn,
        ZoomOut,
        ZoomStop,
        RecallPreset,
        StorePreset
    }

    public enum HikPtzParam
    {
        Channel,
        TiltSpeed,
        PanSpeed,
        ZoomSpeed,
        Preset
    }
}
