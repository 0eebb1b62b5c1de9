/* Stand-in for Windows' wininet.dll, which Linux does not have. The add-in's sign-out calls
   InternetSetOption(NULL, INTERNET_OPTION_END_BROWSER_SESSION, NULL, 0) to end the browser session of the
   sign-in window; there is no such session here, so it succeeds without doing anything.
   Built as libwininet.so beside the add-in: that is the name Mono finds for [DllImport("wininet.dll")]. */
int InternetSetOption(void *hInternet, int dwOption, void *lpBuffer, int dwBufferLength)
{
    return 1;
}
