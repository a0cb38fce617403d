using System;

namespace ELRERIA.Notification.InGame
{
    /// <summary>One saved badge condition: a card id and the number it was saved with.</summary>
    [Serializable]
    public class ConditionItem
    {
        public int Id;
        public int Value;

        public ConditionItem() { }

        public ConditionItem(int id, int value)
        {
            Id = id;
            Value = value;
        }
    }
}
