// Stand-in for the Firebase SDK (Firebase): the app object, always available.
using System.Threading.Tasks;

namespace Firebase;

public enum DependencyStatus { Available, UnavailableOther }

public class FirebaseApp
{
	public static FirebaseApp DefaultInstance { get; } = new FirebaseApp();
	public static Task<DependencyStatus> CheckAndFixDependenciesAsync() => Task.FromResult(DependencyStatus.Available);
}
