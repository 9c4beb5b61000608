// Stand-in for the native half of the mixed-mode module, which is not in the repository:
// its globals. Declarations only, so that the managed half compiles.
internal unsafe partial class Module1
{
    internal static Utilities.Event* cdy;
    internal static PasswordEncrypter* cek;
    internal static Util* chz;
    internal static CLRDataConvert* fjq;
    internal static delegate*<void>* hkb;
    internal static ulong hkc;
    internal static void* hkd;
    internal static int hke;
    internal static delegate*<void>* hkf;
    internal static int hkg;
    internal static Progress hki;
    internal static Progress hkk;
    internal static bool hkl;
    internal static bool hkn;
    internal static int hko;
    internal static int hkp;
    internal static bool hkq;
    internal static bool hkr;
    internal static Progress hks;
    internal static bool hkt;
    internal static Progress hku;
    internal static uint __scrt_native_dllmain_reason;
    internal static __scrt_native_startup_state __scrt_current_native_startup_state;
    internal static delegate*<void>* __onexitbegin_app_domain;
    internal static delegate*<void>* __onexitend_app_domain;
    internal static ulong __exit_list_size_app_domain;
}
