// Empty stand-ins for namespaces that the scripts import and use nothing from: Boo.Lang (the asset
// demos), HVR (the headset SDK) and TurboSlicer's Example. An empty namespace exists only in the
// compilation that declares it, so Assembly-CSharp.csproj compiles this file.
namespace Boo.Lang { }
namespace HVR { }
namespace NobleMuffins.TurboSlicer.Example { }
