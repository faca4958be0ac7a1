using System;
using System.Runtime.InteropServices;
using Xunit;

public unsafe class ModuleTests : IDisposable
{
    // The tests change the module's process-wide statics; Dispose puts them back.
    readonly int count = Module1.progressCount, total = Module1.progressTotal, domains = Module1.avo;
    readonly bool avl = Module1.avl, avn = Module1.avn, avm = Module1.avm, avr = Module1.avr, flag = Module1.progressFlag;
    readonly f.Progress.State state = Module1.firstProgressState;
    readonly __enative_startup_state startup = Module1.__native_startup_state;
    readonly uint dllmain = Module1.__native_dllmain_reason, size = Module1.__exit_list_size_app_domain;
    readonly void** begin = Module1.__onexitbegin_app_domain, end = Module1.__onexitend_app_domain;
    readonly void** list = (void**)Marshal.AllocHGlobal(4);
    static int calls;

    public void Dispose()
    {
        Module1.progressCount = count; Module1.progressTotal = total; Module1.avo = domains;
        Module1.avl = avl; Module1.avn = avn; Module1.avm = avm; Module1.avr = avr; Module1.progressFlag = flag;
        Module1.firstProgressState = state;
        Module1.__native_startup_state = startup;
        Module1.__native_dllmain_reason = dllmain;
        Module1.__onexitbegin_app_domain = begin; Module1.__onexitend_app_domain = end;
        Module1.__exit_list_size_app_domain = size;
        Marshal.FreeHGlobal((IntPtr)list);
    }

    static void Register(void** list, delegate*<void> function)
    {
        *list = function;
        Module1.__onexitbegin_app_domain = list;
        Module1.__onexitend_app_domain = list + 1;
        Module1.__exit_list_size_app_domain = 1;
    }

    static void Counter() => calls++;
    static void Throws() => throw new ArithmeticException();

    // As Main starts the module.
    static void Start(f.LanguageSupport* support)
    {
        Module1.LanguageSupportConstruct(support);
        Module1.LanguageSupportInitialize(support);
        Module1.LanguageSupportDestruct(support);
    }

    // Runs in a domain of its own, whose unload raises the module's handler for real.
    static int* Seen => (int*)(IntPtr)AppDomain.CurrentDomain.GetData("seen");
    static void Counted() => Seen[0]++;
    static void AfterUnload(object source, EventArgs e) { Seen[2] = Module1.avo; Seen[3] = Module1.avl ? 1 : 0; }
    static void StartInDomain()
    {
        Register((void**)Marshal.AllocHGlobal(4), &Counted);
        f.LanguageSupport support;
        Start(&support);
        Seen[1] = Module1.avo;
        AppDomain.CurrentDomain.DomainUnload += AfterUnload;
    }

    [Fact]
    public void InitializeThenUnloadRunsTheHandlerOnce()
    {
        Assert.Equal(4, IntPtr.Size);
        var seen = stackalloc int[4] { 0, -1, -1, -1 };
        var domain = AppDomain.CreateDomain("module", null, AppDomain.CurrentDomain.SetupInformation);
        domain.SetData("seen", (IntPtr)seen);
        domain.DoCallBack(StartInDomain);
        Assert.Equal(1, seen[1]);
        Assert.Equal(0, seen[0]);
        AppDomain.Unload(domain);
        Assert.Equal(1, seen[0]);
        Assert.Equal(0, seen[2]);
        Assert.Equal(0, seen[3]); // the last domain uninitialized the default domain
    }

    [Fact]
    public void FailingStepAndNestedFailure()
    {
        // No step after the first can throw here: a freed message root fails the first one,
        // before the count, so nothing is cleaned up.
        f.LanguageSupport support;
        var p = &support;
        Module1.LanguageSupportConstruct(p);
        Module1.LanguageSupportDestruct(p);
        Register(list, &Counter);
        calls = 0;
        Assert.ThrowsAny<Exception>(() => Module1.LanguageSupportInitialize(p));
        Assert.Equal(domains, Module1.avo);
        Assert.Equal(0, calls);

        // An exit function failing in the Cleanup after a failed step keeps both failures.
        Module1.LanguageSupportConstruct(p);
        Module1.avo = 1;
        Register(list, &Throws);
        var cause = new InvalidOperationException();
        var e = Assert.Throws<f.ModuleLoadExceptionHandlerException>(() => Module1.Cleanup(p, cause));
        Assert.Same(cause, e.InnerException);
        Assert.IsType<ArithmeticException>(e.NestedException);
        Assert.Equal(0, Module1.avo);
        Module1.LanguageSupportDestruct(p);
    }

    [Fact]
    public void SecondUnloadDoesNothingAndSafeOutsideDllMain()
    {
        // Another domain still uses the module, so only the once-guard stops the second unload.
        Module1.avo = 1;
        f.LanguageSupport support;
        Start(&support);
        Register(list, &Counter);
        calls = 0;
        Module1.OnDomainUnload(null, EventArgs.Empty);
        Register(list, &Counter);
        Module1.OnDomainUnload(null, EventArgs.Empty);
        Assert.Equal(1, calls);
        Assert.Equal(1, Module1.avo);

        Module1.__native_dllmain_reason = uint.MaxValue;
        Assert.True(Module1.IsSafeForManagedCode());
        Module1.__native_dllmain_reason = 1;
        Assert.False(Module1.IsSafeForManagedCode());
    }
}
