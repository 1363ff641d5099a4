/*
 * Immutable holder for one text message, set once through the constructor.
 */
namespace AdvSampleData
{
    class ItemData
    {
        private readonly string message;
        public string Message => message;

        public ItemData(string message) => this.message = message;
    }
}
