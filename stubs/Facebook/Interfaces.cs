// Stand-in for the rest of the Facebook SDK for Unity that src/Facebook/Unity names: the callback
// and result handler interfaces and ResultContainer. Nothing calls their members, so they are empty.
namespace Facebook.Unity
{
    internal interface IFacebookCallbackHandler
    {
    }

    internal interface IFacebookResultHandler
    {
    }

    internal class ResultContainer
    {
    }
}
