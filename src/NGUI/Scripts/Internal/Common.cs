/*
 * Shared NGUI enums. Direction and DisableCondition both use -1 for reverse, 0 for the neutral
 * choice and 1 for forward. EnableCondition has two options, and Trigger names click, hover,
 * press, activate, double-click and select events, several with true and false variants.
 */
using UnityEngine;

namespace NGUI.Scripts.Internal {
    public enum Direction {
        Reverse = -1,
        Toggle = 0,
        Forward = 1
    }

    public enum DisableCondition {
        DisableAfterReverse = -1,
        DoNotDisable = 0,
        DisableAfterForward = 1
    }

    public enum EnableCondition {
        DoNothing = 0,
        EnableThenPlay = 1
    }

    public enum Trigger {
        OnClick,
        OnHover,
        OnPress,
        OnHoverTrue,
        OnHoverFalse,
        OnPressTrue,
        OnPressFalse,
        OnActivate,
        OnActivateTrue,
        OnActivateFalse,
        OnDoubleClick,
        OnSelect,
        OnSelectTrue,
        OnSelectFalse
    }
}
