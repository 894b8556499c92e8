// Stand-in for the com.ootii.Messages library: the game only has `using com.ootii.Messages;`, so the namespace alone is enough.
namespace com.ootii.Messages
{
}
