using System;

namespace MobileCommon
{
    /// <summary>
    /// An inclusive range of MaxDobivkaPragovi.
    /// </summary>
    public class BetO2Range<T> where T : IComparable<T>
    {
        public T Lower { get; set; }
        public T Upper { get; set; }
    }
}
