/*
 * Value kinds the localizer can serialize: numbers, booleans, strings, colors, vectors, objects,
 * enums and curves.
 */
namespace CyneTec.Unity3D.CyneTec.Unity3D.Core.Scripts.Localizer {
    public enum SerializeType {
        Int,
        Boolean,
        Color,
        Object,
        Vector2,
        Vector3,
        Vector4,
        Float,
        String,
        Enum,
        Curve
    }
}
