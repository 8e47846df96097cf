// The strong-named assemblies carry the product version, which the remoting objects check.
[assembly: System.Reflection.AssemblyVersion(MinoNix.Hip.Globals.ProductInformation.FullVersion)]
