// Stands in for Android.Runtime.ResourceIdManager (Mono.Android), the one member that the Android head's
// generated Resource classes (Mobile.Droid) call. Off Android the ids are already final.
namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        public static void UpdateIdValues() { }
    }
}
