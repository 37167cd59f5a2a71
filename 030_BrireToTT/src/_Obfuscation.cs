using System.Reflection;

[assembly: Obfuscation(Feature = "renaming", Exclude = true, StripAfterObfuscation = false)]
