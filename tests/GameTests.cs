/*
 * Drives game start-up and shut-down end to end against the repository's data folder. It creates
 * the game central and the jukebox, checks a config value the central loaded, and starts the
 * main-menu track to confirm it plays. It then tears everything down in the order the game does
 * and checks that the global mresrsync is cleared. The working directory is switched for the run
 * and restored afterwards, because the configs are found relative to it.
 */
using System;
using System.IO;
using Xunit;

public unsafe class GameTests
{
    [Fact]
    public void CentralSettingMainMenuTrackAndTeardown()
    {
        // The configs read <cwd>\gamecentral.ini: run in the repository's data folder.
        string before = Environment.CurrentDirectory;
        // The data folder is four levels up from the test binary's folder. The finally block puts
        // the previous directory back so other tests are unaffected.
        Environment.CurrentDirectory = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../data"));
        try
        {
            // As Game() starts.
            var central = Client.Module1.ClientGameCentralCreate();
            var jukebox = Client.Module1.JukeboxCreate();
            // The central's config pointer is at byte offset 80. The Build key must match the
            // exact text in the data file.
            fixed (char* section = "GameCentral", key = "Build", def = "")
                Assert.Equal("Jun 15 2012 16:39:59", new string(Module1.ReadConfigString(*(MConfigFile**)((byte*)central + 80), section, key, def)));

            // ChangeToMainMenu, then Update_MainMenu once the menu has closed.
            uint track = Module1.JukeboxCreateMainMenu(jukebox);
            Module1.JukeboxSelectThing(jukebox, track, 1000000);
            // The music table is 608 bytes into the object the jukebox's first word points to. A
            // default iterator yields the first entry, which is expected to be the selected track.
            var musics = (MusicTable*)(*(byte**)jukebox + 608);
            MusicTable.Iterator it = default;
            Assert.Equal(track, *Module1.GetMusicKey(musics, &it));
            var music = (sf.SoundStream*)*Module1.GetMusic(musics, &it);
            Assert.Equal(sf.SoundSource.Status.Playing, Module1.SoundStreamGetStatus(music));

            // Destructor, then ClientGameCentralDestroy.
            Module1.JukeboxShutdown(jukebox);
            Assert.Equal(sf.SoundSource.Status.Stopped, Module1.SoundStreamGetStatus(music));
            // Shutdown has already stopped the stream. Destroying the interface manager leaves the
            // jukebox's first word null before delete frees the jukebox.
            Module1.JukeboxSFXDestroyInterfaceManager(jukebox);
            Assert.True(*(void**)jukebox == null);
            Module1.delete(jukebox);
            // ClientGameCentralDestroy returns 0 and clears the global mresrsync before the
            // central itself is freed.
            Assert.Equal(0, Client.Module1.ClientGameCentralDestroy(central));
            Assert.True(Module1.mresrsync == null);
            Module1.delete(central);
        }
        finally
        {
            Environment.CurrentDirectory = before;
        }
    }
}
