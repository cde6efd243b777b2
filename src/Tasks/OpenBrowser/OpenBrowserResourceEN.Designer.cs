namespace SybeNix.WebMvcSetupHelperSimple.Tasks.OpenBrowser;

[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
internal class OpenBrowserResourceEN
{
	private static System.Resources.ResourceManager resourceMan;

	private static System.Globalization.CultureInfo resourceCulture;

	[global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
	internal OpenBrowserResourceEN()
	{}

	[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
	internal static System.Resources.ResourceManager ResourceManager
	{
		get
		{
			if (ReferenceEquals(resourceMan, null))
			{
				System.Resources.ResourceManager temp = new System.Resources.ResourceManager("SybeNix.WebMvcSetupHelperSimple.Tasks.OpenBrowser.OpenBrowserResourceEN", typeof(OpenBrowserResourceEN).Assembly);
				resourceMan = temp;
			}
			return resourceMan;
		}
	}
	
	[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
	internal static System.Globalization.CultureInfo Culture
	{
		get => resourceCulture;
		set => resourceCulture = value;
	}
	
	internal static string FormTitle => ResourceManager.GetString("FormTitle", resourceCulture);
	
	internal static string Message => ResourceManager.GetString("Message", resourceCulture);
}
