/* Stand-in for Windows' WinINet (wininet.dll), which is not on Linux.
 * MainForm and LogInForm.resetFnt call InternetSetOptionA to tell the system that the proxy
 * settings changed; Mono has no such system to tell, so the stand-in accepts the option and
 * returns TRUE. Built as libwininet.so, which Mono loads for "wininet.dll".
 * gcc -shared -fPIC -o libwininet.so wininet.c */

int InternetSetOptionA(void *hInternet, unsigned int dwOption, void *lpBuffer, int dwBufferLength)
{
    (void)hInternet; (void)dwOption; (void)lpBuffer; (void)dwBufferLength;
    return 1;
}
