using RSG;
using UnityEngine.Events;

namespace Zalvelix.ZalneZo.api
{
    /// <summary>Takes the slot settings (reels, judge, dealer, house).</summary>
    public interface ICoreSlotsConfigurable
    {
        void SetSlotSettings(CoreSlotsSettings settings);
    }

    /// <summary>Something that spins and stops (a reel or the whole machine).</summary>
    public interface ISpinnable
    {
        bool IsSpinning { get; }
        bool Spin();
        void Stop();
        void AddOnStopped(UnityAction<ISpinnable> call);
        void RemoveOnStopped(UnityAction<ISpinnable> call);
    }

    public enum ShiftDirection { Up, Down }

    /// <summary>A reel that can be nudged one symbol up or down.</summary>
    public interface IShiftable
    {
        bool IsShifting { get; }
        void Shift(ShiftDirection direction, float duration = 0.15f);
        void AddOnShift(UnityAction call);
        void RemoveOnShift(UnityAction call);
    }

    /// <summary>Removes every symbol of an id (bomb boost).</summary>
    public interface IBombable
    {
        IPromise BombSymbolId(int symbolID);
    }

    /// <summary>One reel of symbols.</summary>
    public interface IReelSlot
    {
        int ReelSize { get; }
    }

    /// <summary>One win of a game result.</summary>
    [System.Serializable]
    public class WinItem { }
}
