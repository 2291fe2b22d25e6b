/// <summary>
/// Four shared static flags, granted and never-ask, for write-external-storage and get-accounts
/// permissions.
/// </summary>
public static class NukePermissionGranter
{
	public static bool isGrantedWriteExternalStoragePermission;
	public static bool isNeverAskWriteExternalStoragePermission;
	public static bool isGrantedGetAccountsPermission;
	public static bool isNeverAskGetAccountsPermission;
}
