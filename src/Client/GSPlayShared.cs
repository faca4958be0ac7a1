namespace Client
{
    enum GSPlayState { Done, WaitForMenu, MainMenu }

    /// <summary>
    /// What every game state shares: the jukebox and the menu choice waiting for it.
    /// </summary>
    unsafe class GSPlayShared
    {
        internal Jukebox* jukeboxpointer;
        internal uint mainmenumusic;
        internal bool menuclosed;

        /// <summary>
        /// Nothing waits on the empty state, so it gives the rest of its time slice back.
        /// </summary>
        internal void Update_EmptyState()
        {
            global::Module1.Sleep(1);
        }
    }
}
