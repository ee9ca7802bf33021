// Stand-in of Android.Content.PM (no Android runs here): the stand-in device has one package
// installed, the app itself (name and version from its AndroidManifest.xml), installed by the Play
// store's installer (com.android.vending), as the app reaches its users.
using System;
using System.Collections.Generic;
using Android.StandIn;

namespace Android.Content.PM
{
	public class PackageManager : Java.Lang.Object
	{
		internal PackageManager() { }

		public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags) =>
			packageName == Device.PackageName ? new PackageInfo() : throw new NameNotFoundException(packageName);

		public IList<PackageInfo> GetInstalledPackages(PackageInfoFlags flags) => new List<PackageInfo> { new PackageInfo() };

		public string GetInstallerPackageName(string packageName) =>
			packageName == Device.PackageName ? StoreInstaller : throw new NameNotFoundException(packageName);

		public InstallSourceInfo GetInstallSourceInfo(string packageName) =>
			packageName == Device.PackageName ? new InstallSourceInfo() : throw new NameNotFoundException(packageName);

		internal const string StoreInstaller = "com.android.vending";

		public class NameNotFoundException : Java.Lang.Exception
		{
			public NameNotFoundException(string name) : base(name) { }
		}
	}

	public class PackageInfo : Java.Lang.Object
	{
		internal PackageInfo() { }
		public string PackageName => Device.PackageName;
		public string VersionName => Device.VersionName;
	}

	public sealed class InstallSourceInfo : Java.Lang.Object
	{
		internal InstallSourceInfo() { }
		public string InstallingPackageName => PackageManager.StoreInstaller;
	}

	[Flags]
	public enum PackageInfoFlags
	{
		Activities = 1,
	}

	public enum Permission
	{
		Denied = -1,
		Granted = 0,
	}

	public enum LaunchMode
	{
		Multiple = 0,
		SingleTop = 1,
		SingleTask = 2,
		SingleInstance = 3,
	}

	public enum ScreenOrientation
	{
		Unspecified = -1,
		Landscape = 0,
		Portrait = 1,
	}
}
