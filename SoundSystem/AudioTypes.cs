/*
 * Declares the sub-item pick modes, whether a sub-item is a clip or a nested item, and two small
 * interfaces: one reports a base class type, the other singleton status.
 */
using System;

public enum AudioPickSubItemMode
{
    Disabled,
    Random,
    RandomNotSameTwice,
    Sequence,
    SequenceWithRandomStart,
    AllSimultaneously,
    TwoSimultaneously,
    StartLoopSequenceWithFirst,
    RandomNotSameTwiceOddsEvens
}

public enum AudioSubItemType
{
    Clip,
    Item
}

public interface IRegisteredComponent
{
    Type GetRegisteredComponentBaseClassType();
}

internal interface ISingletonMonoBehaviour
{
    bool isSingletonObject { get; }
}
