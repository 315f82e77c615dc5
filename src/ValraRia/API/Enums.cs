/*
 * Declares the option enums shared by the ValraRia API, such as time step, transform space, update
 * timing, input trigger, interpolation shape and argument value type.
 */
namespace ValraRia.API
{
    public enum DeltaType { Scaled, Unscaled, Physics, FrameDependent }

    public enum TransformSpace { World, Local, Relative }

    public enum UpdateInterval { FrameUpdate, Editor, PhysicsFrame, EndOfFrame, SecondsScaled, SecondsUnscaled, Service, Custom }

    public enum InputStateType { OnDown, OnUp, WhileHeld }

    public enum InterpelationType { Lerp, Slerp, SmoothStep, Spring, Sine, Cubic, Back, Bounce, Elastic, AnimationCurve, Bezier }

    /// <summary>
    /// Each entry is numbered by its position, so inserting one changes the number of every later
    /// entry.
    /// </summary>
    public enum WoofArgumentType { Bool, Double, Integer, Float, Object, String, Vector2, Vector3, Vector4, Gradient, Color, Quaternion }
}
