using System;
using System.Runtime.InteropServices;
using System.Windows.Threading;
using static Module1;

namespace Client
{
    internal unsafe partial class Module1
    {
        /// <summary>
        /// The program's start: the module's initializer runs once, then wmain gets the arguments
        /// as C gets them, the program's name first.
        /// </summary>
        [STAThread]
        static int Main(string[] args)
        {
            CrtImplementationDetails.LanguageSupport support;
            LanguageSupportConstruct(&support);
            LanguageSupportInitialize(&support);
            LanguageSupportDestruct(&support);
            var argv = new IntPtr[args.Length + 1];
            argv[0] = Marshal.StringToHGlobalUni(Environment.GetCommandLineArgs()[0]);
            for (int i = 0; i < args.Length; i++)
                argv[i + 1] = Marshal.StringToHGlobalUni(args[i]);
            fixed (IntPtr* p = argv)
                return wmain(argv.Length, (char**)p);
        }

        /// <summary>
        /// Moves the console window to the lower half of the screen, out of the game's way.
        /// </summary>
        internal static void PositionCMDWindow()
        {
            fixed (char* consoleClass = "ConsoleWindowClass")
            {
                var console = FindWindowW(consoleClass, null);
                // 5 is SWP_NOSIZE | SWP_NOZORDER; 1 is SM_CYSCREEN.
                if (console != null)
                    SetWindowPos(console, null, 0, GetSystemMetrics(1) / 2, 0, 0, 5);
            }
        }

        /// <summary>
        /// Makes a config for the INI file of that name in the working folder.
        /// </summary>
        internal static MConfigFile* ConfigCreate(string name)
        {
            var config = (MConfigFile*)@new((uint)sizeof(MConfigFile));
            fixed (char* path = Environment.CurrentDirectory + "\\" + name)
                wcscpy_s((char*)config, 1024, path);
            return ConstructConfigFile(config);
        }

        /// <summary>
        /// The game central with its two configs (+80, +84), the resource sync and the permanent
        /// physics world; ClientGameCentralDestroy tears it down.
        /// </summary>
        internal static ClientGameCentral* ClientGameCentralCreate()
        {
            var central = (ClientGameCentral*)@new((uint)sizeof(ClientGameCentral));
            *central = default;
            *(int*)((byte*)central + 80) = (int)ConfigCreate("gamecentral.ini");
            *(int*)((byte*)central + 84) = (int)ConfigCreate("user.ini");
            mresrsync = (ResourceTable*)@new((uint)sizeof(ResourceTable));
            *mresrsync = default;
            mnewtonpermanentworld = NewtonCreate();
            return central;
        }

        /// <summary>
        /// An audio manager and its first jukebox, for the game state's jukeboxpointer.
        /// </summary>
        internal static Jukebox* JukeboxCreate()
        {
            var manager = (MSFMLAudioManager*)@new((uint)sizeof(MSFMLAudioManager));
            *manager = default;
            InitializeAudioManager(manager);
            var jukebox = (Jukebox*)@new((uint)sizeof(Jukebox));
            *(MSFMLAudioManager**)jukebox = manager;
            *(uint*)((byte*)jukebox + 4) = CreateJukebox(manager);
            return jukebox;
        }

        static NewtonWorld* RegionWorld => *(NewtonWorld**)((byte*)windowregionwalkover + 128);

        /// <summary>
        /// Makes the body of a game object at x, y, z in the region's world (+128): the shape, mass
        /// 1, the object as user data and its force callback. The object's position is floats 5..7.
        /// </summary>
        static NewtonBody* CreateObjectBody(void* obj, NewtonCollision* shape, float x, float y, float z, NewtonApplyForceAndTorque force)
        {
            var world = RegionWorld;
            *((float*)obj + 5) = x;
            *((float*)obj + 6) = y;
            *((float*)obj + 7) = z;
            var matrix = stackalloc float[16];
            matrix[0] = matrix[5] = matrix[10] = matrix[15] = 1f;
            matrix[12] = x;
            matrix[13] = y;
            matrix[14] = z;
            var body = NewtonCreateBody(world, shape, matrix);
            NewtonReleaseCollision(world, shape);
            NewtonBodySetMassMatrix(body, 1f, 1f, 1f, 1f);
            NewtonBodySetUserData(body, obj);
            NewtonBodySetForceAndTorqueCallback(body, (int)Marshal.GetFunctionPointerForDelegate(force));
            return body;
        }

        /// <summary>
        /// A 1 x 1 x 1 box whose force CUZBoxUpdateForce sets to gravity; its body is at +84.
        /// </summary>
        internal static CUZBox* CreateBox(CUZBox* box, float x, float y, float z)
        {
            *box = default;
            *(NewtonBody**)((byte*)box + 84) = CreateObjectBody(box, NewtonCreateBox(RegionWorld, 1f, 1f, 1f, 0, null), x, y, z, forceAndTorqueZBox);
            CUZBoxUpdateForce(box);
            return box;
        }

        /// <summary>
        /// A ball of radius 0.5 pushed by its force at +104; its body is at +120.
        /// </summary>
        internal static CUZBall* CreateBall(CUZBall* ball, float x, float y, float z)
        {
            *ball = default;
            *(NewtonBody**)((byte*)ball + 120) = CreateObjectBody(ball, NewtonCreateSphere(RegionWorld, 0.5f, 0.5f, 0.5f, 0, null), x, y, z, forceAndTorqueZBall);
            return ball;
        }

        /// <summary>
        /// A 1 x 1 x 2 unit pushed by its force at +104, in the units' material group (the second
        /// group of the world's physics, +32); its body is at +128.
        /// </summary>
        internal static CUZUnit* CreateUnit(CUZUnit* unit, float x, float y, float z)
        {
            *unit = default;
            var body = CreateObjectBody(unit, NewtonCreateBox(RegionWorld, 1f, 1f, 2f, 0, null), x, y, z, forceAndTorqueZUnit);
            NewtonBodySetMaterialGroupID(body, *(int*)((byte*)NewtonWorldGetUserData(RegionWorld) + 32));
            *(NewtonBody**)((byte*)unit + 128) = body;
            return unit;
        }

        /// <summary>
        /// Creates the settings, the audio and the game state, then, until the background window
        /// closes, updates the state, gives the rest of each pass back, carries the jukebox's fade
        /// on by the microseconds since the last pass and lets WPF process its messages.
        /// </summary>
        internal static int Game()
        {
            var central = ClientGameCentralCreate();
            var clientgsplay = new ClientGSPlay();
            clientgsplay.jukeboxpointer = JukeboxCreate();
            clientgsplay.Create_Implementation();
            bool running = true;
            clientgsplay.windowgamebackground.Closed += delegate { running = false; };
            var clock = System.Diagnostics.Stopwatch.StartNew();
            while (running)
            {
                if (clientgsplay.state == GSPlayState.MainMenu)
                    clientgsplay.Update_MainMenu();
                clientgsplay.Update_EmptyState();
                JukeboxUpdate(clientgsplay.jukeboxpointer, clock.Elapsed.Ticks / 10);
                clock.Restart();
                Dispatcher.CurrentDispatcher.Invoke(DispatcherPriority.Background, new Action(delegate { }));
            }
            clientgsplay.Destructor();
            ClientGameCentralDestroy(central);
            delete(central);
            return 0;
        }
    }
}
