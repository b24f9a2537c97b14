/*
 * Facebook wrapper whose only operation is sharing a URL.
 */
namespace SDK
{
    public abstract class FaceBookSDK
    {
        public abstract void Share(string url);
    }
}
