// Stand-in for the Windows library GdiplusLoad.dll, which loads GDI+ for the engine's drawing.
// It decodes, renders and encodes nothing: there is no GDI+ on this machine to load.

void LoadGdiplusLibrary(void)
{
}
