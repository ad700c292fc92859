// Stand-in for the CnControls input package. The scripts only import its namespace
// (ButtonSelectCharacter has "using CnControls;") and use none of its types; a namespace exists
// in C# only through a type in it, so this one unused internal marker class is all there is.
namespace CnControls
{
    internal static class CnControlsMarker
    {
    }
}
