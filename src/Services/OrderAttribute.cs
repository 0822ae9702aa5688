namespace WindowsPriderix.Services
{
    using System;

    /// <summary>
    /// The place of an enum field when HotKey joins several names into one text.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class OrderAttribute : Attribute
    {
        public OrderAttribute(int order)
        {
            this.Order = order;
        }

        public int Order { get; private set; }
    }
}
