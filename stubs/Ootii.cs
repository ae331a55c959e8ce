// Stand-in for the com.ootii.Messages namespace that GameInfo.cs imports; nothing of it is called.
namespace com.ootii.Messages
{
    internal class MessageDispatcher { }
}
