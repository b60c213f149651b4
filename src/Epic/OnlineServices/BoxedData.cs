/*
 * Holds one object reference, set only through the constructor.
 */
namespace Epic.OnlineServices
{
    internal sealed class BoxedData
    {
        public object Data { get; private set; }

        public BoxedData(object data)
        {
            Data = data;
        }
    }
}
