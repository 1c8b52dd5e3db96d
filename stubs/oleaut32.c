/*
 * Stand-in for the one function of Windows' oleaut32.dll that the program calls.
 * SetVarConversionLocaleSetting chooses the locale rules of OLE Automation variant conversions;
 * no code of the program converts variants, so the setting has nothing to change here and the
 * call succeeds (S_OK). Built by stubs/stubs.targets as liboleaut32.so beside the exe, where Mono
 * finds it for [DllImport("oleaut32.dll")].
 */
int SetVarConversionLocaleSetting(unsigned int flags)
{
    (void)flags;
    return 0;
}
