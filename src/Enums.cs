/// <summary>
/// Global enums for box collider extension modes and the four corner positions.
/// </summary>
public enum BoxColliderExtension {
    None,
    Equally,
    FillCorner,
    EquallyAndFillCorner
}

public enum Position {
    LeftTop,
    RightTop,
    LeftBottom,
    RightBottom
}
