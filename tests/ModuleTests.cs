/*
 * Tests the module's start-up and shut-down bookkeeping by driving LanguageSupport construction,
 * initialization, cleanup and the domain-unload handler directly. Each test instance snapshots the
 * process-wide statics in its fields, and Dispose writes them back and frees the one-slot exit
 * list. Register installs a single function as the whole per-domain exit list, so a test can see
 * whether and how often the exit functions run. One test creates its own AppDomain so that a real
 * unload raises the handler.
 */
using System;
using System.Runtime.InteropServices;
using Xunit;

public unsafe class ModuleTests : IDisposable
{
    // The tests change the module's process-wide statics; Dispose puts them back.
    readonly int initialized = Module1.moduleInitialized, uninitialized = Module1.moduleUninitialized, domains = Module1.domainCount;
    readonly bool defaultDomainInitialized = Module1.defaultDomainInitialized, nativeInitialized = Module1.nativeInitialized,
        defaultDomainNeedsUninitialize = Module1.defaultDomainNeedsUninitialize, cRuntimeStarted = Module1.cRuntimeStarted, isDefaultDomain = Module1.isDefaultDomain;
    readonly CrtImplementationDetails.Progress.State state = Module1.firstProgressState;
    readonly __enative_startup_state startup = Module1.__native_startup_state;
    readonly uint dllmain = Module1.__native_dllmain_reason, size = Module1.__exit_list_size_app_domain;
    readonly void** begin = Module1.__onexitbegin_app_domain, end = Module1.__onexitend_app_domain;
    /// <summary>
    /// One pointer slot, 4 bytes in the 32-bit process these tests require.
    /// </summary>
    readonly void** list = (void**)Marshal.AllocHGlobal(4);
    /// <summary>
    /// Static because exit functions are plain static methods with no instance to reach.
    /// </summary>
    static int calls;

    public void Dispose()
    {
        Module1.moduleInitialized = initialized; Module1.moduleUninitialized = uninitialized; Module1.domainCount = domains;
        Module1.defaultDomainInitialized = defaultDomainInitialized; Module1.nativeInitialized = nativeInitialized;
        Module1.defaultDomainNeedsUninitialize = defaultDomainNeedsUninitialize; Module1.cRuntimeStarted = cRuntimeStarted; Module1.isDefaultDomain = isDefaultDomain;
        Module1.firstProgressState = state;
        Module1.__native_startup_state = startup;
        Module1.__native_dllmain_reason = dllmain;
        Module1.__onexitbegin_app_domain = begin; Module1.__onexitend_app_domain = end;
        Module1.__exit_list_size_app_domain = size;
        Marshal.FreeHGlobal((IntPtr)list);
    }

    /// <summary>
    /// Begin and end span exactly the one slot and the size is set to 1, replacing whatever exit
    /// list the module held.
    /// </summary>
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
    static void Start(CrtImplementationDetails.LanguageSupport* support)
    {
        Module1.LanguageSupportConstruct(support);
        Module1.LanguageSupportInitialize(support);
        Module1.LanguageSupportDestruct(support);
    }

    // Runs in a domain of its own, whose unload raises the module's handler for real.
    static int* Seen => (int*)(IntPtr)AppDomain.CurrentDomain.GetData("seen");
    static void Counted() => Seen[0]++;
    /// <summary>
    /// Subscribed after Start, it records domainCount and the default-domain flag as the module's
    /// own unload handling leaves them.
    /// </summary>
    static void AfterUnload(object source, EventArgs e) { Seen[2] = Module1.domainCount; Seen[3] = Module1.defaultDomainInitialized ? 1 : 0; }
    static void StartInDomain()
    {
        // Runs in the new domain, where there is no test instance, so the list is allocated here
        // rather than taken from a field.
        Register((void**)Marshal.AllocHGlobal(4), &Counted);
        CrtImplementationDetails.LanguageSupport support;
        Start(&support);
        Seen[1] = Module1.domainCount;
        AppDomain.CurrentDomain.DomainUnload += AfterUnload;
    }

    [Fact]
    public void InitializeThenUnloadRunsTheHandlerOnce()
    {
        Assert.Equal(4, IntPtr.Size);
        // The -1 values in slots 1 to 3 show whether the callbacks ran at all.
        var seen = stackalloc int[4] { 0, -1, -1, -1 };
        var domain = AppDomain.CreateDomain("module", null, AppDomain.CurrentDomain.SetupInformation);
        domain.SetData("seen", (IntPtr)seen);
        domain.DoCallBack(StartInDomain);
        Assert.Equal(1, seen[1]);
        // Starting the module runs no exit functions, and the unload runs the registered one
        // exactly once.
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
        CrtImplementationDetails.LanguageSupport support;
        var p = &support;
        Module1.LanguageSupportConstruct(p);
        Module1.LanguageSupportDestruct(p);
        Register(list, &Counter);
        calls = 0;
        Assert.ThrowsAny<Exception>(() => Module1.LanguageSupportInitialize(p));
        Assert.Equal(domains, Module1.domainCount);
        Assert.Equal(0, calls);

        // An exit function failing in the Cleanup after a failed step keeps both failures.
        Module1.LanguageSupportConstruct(p);
        // Setting domainCount to 1 makes Cleanup's decrement visible: it drops to 0 even though
        // the exit function throws.
        Module1.domainCount = 1;
        Register(list, &Throws);
        var cause = new InvalidOperationException();
        // Cleanup throws one wrapper exception, with the cause as InnerException and the exit
        // function's failure as NestedException.
        var e = Assert.Throws<CrtImplementationDetails.ModuleLoadExceptionHandlerException>(() => Module1.Cleanup(p, cause));
        Assert.Same(cause, e.InnerException);
        Assert.IsType<ArithmeticException>(e.NestedException);
        Assert.Equal(0, Module1.domainCount);
        // Pairs with the second Construct.
        Module1.LanguageSupportDestruct(p);
    }

    [Fact]
    public void SecondUnloadDoesNothingAndSafeOutsideDllMain()
    {
        // Another domain still uses the module, so only the once-guard stops the second unload.
        Module1.domainCount = 1;
        CrtImplementationDetails.LanguageSupport support;
        // Start raises the preset count from 1 to 2, so the first unload brings it back to 1 and
        // runs the exit list.
        Start(&support);
        Register(list, &Counter);
        calls = 0;
        Module1.OnDomainUnload(null, EventArgs.Empty);
        // The function is registered again so that a second run would show in calls. calls staying
        // at 1 means the second unload did nothing.
        Register(list, &Counter);
        Module1.OnDomainUnload(null, EventArgs.Empty);
        Assert.Equal(1, calls);
        Assert.Equal(1, Module1.domainCount);

        // uint.MaxValue counts as being outside DllMain, so managed code is reported safe; reason
        // 1 is not.
        Module1.__native_dllmain_reason = uint.MaxValue;
        Assert.True(Module1.IsSafeForManagedCode());
        Module1.__native_dllmain_reason = 1;
        Assert.False(Module1.IsSafeForManagedCode());
    }
}
