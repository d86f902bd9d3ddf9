/*
 * Defines eight named values, Slot0 through Slot7, numbered zero to seven.
 */
namespace C1.Win
{
    internal enum SlotKind
    {
        Slot0 = 0,
        Slot1 = 1,
        Slot2 = 2,
        Slot3 = 3,
        Slot4 = 4,
        Slot5 = 5,
        Slot6 = 6,
        Slot7 = 7
    }
}
