/*
 * Callback signature for pointer manipulation events: a sender plus the current list of Pointer
 * entries.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.Input
{
    public delegate void ManipulatedEventHandler(object sender, List<Pointer> args);
}
