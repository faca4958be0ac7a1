/*
 * Runs the client's front-end screens as a small state machine over GSPlayState. Construction
 * leaves it Done, and Create_Implementation shows the background window and moves to WaitForMenu.
 * ChangeToMainMenu or ReturnToMainMenu_StateChangeNoTrans then open a main menu window owned by
 * the background, start its music and move to MainMenu. Each window is paired with an
 * implementation object that links back to its window and to this instance. Closing the menu only
 * raises the inherited menuclosed flag, so Update_MainMenu must be polled to close the window,
 * pass mainmenumusic to JukeboxSelectThing and return to WaitForMenu.
 */
using System.Windows;
using static Module1;

namespace Client
{
    unsafe class ClientGSPlay : GSPlayShared
    {
        internal GSPlayState state;
        internal WalkoverMan.WindowGameBackground windowgamebackground;
        WindowGameBackgroundImplementation windowgamebackgroundimplementation;

        WalkoverMan.WindowMainMenu windowmainmenu;
        WindowMainMenuImplementation windowmainmenuimplementation;

        public ClientGSPlay() : base()
        {
            state = GSPlayState.Done;
        }

        /// <summary>
        /// Shuts the jukebox down before destroying its interface manager and freeing it.
        /// </summary>
        public new void Destructor()
        {
            JukeboxShutdown(jukeboxpointer);
            
	        if (jukeboxpointer != null)
	        {
                JukeboxSFXDestroyInterfaceManager(jukeboxpointer);
		        delete(jukeboxpointer);
	        }        
        }

	    public void Create_Implementation()
	    {
            state = GSPlayState.WaitForMenu;	

		    windowgamebackground = new WalkoverMan.WindowGameBackground();
		    windowgamebackgroundimplementation = new WindowGameBackgroundImplementation();
		    windowgamebackground.implementation = windowgamebackgroundimplementation;
            windowgamebackgroundimplementation.window = windowgamebackground;		    
		
		    windowgamebackgroundimplementation.clientgsplay = this;

		    windowgamebackground.LabelTitle.Content = windowgamebackground.LabelTitle.Content + "                " + "Jun 15 2012" + "    " + "16:39:59";

		    windowgamebackground.Show();
	    }

	    public void Destroy_Implementation()
	    {
	    }

        public void ChangeToMainMenu()
        {
	        state = GSPlayState.MainMenu;
			
	        // Kept in mainmenumusic until the menu closes; Update_MainMenu then passes it to
	        // JukeboxSelectThing.
	        mainmenumusic = JukeboxCreateMainMenu(jukeboxpointer);

		    windowmainmenu = new WalkoverMan.WindowMainMenu();
		    windowmainmenuimplementation = new WindowMainMenuImplementation();
		    windowmainmenu.implementation = windowmainmenuimplementation;
            windowmainmenuimplementation.window = windowmainmenu;	
		
		    windowmainmenuimplementation.clientgsplay = this;

		    // As owner, the background keeps the menu above it and minimizes it along with it.
		    windowmainmenu.Owner = windowgamebackground;
		    windowmainmenu.Show();

            // Cleared on each open so a flag left from an earlier menu does not make
            // Update_MainMenu close this one at once.
            menuclosed = false;
        }
        
        public void Button_StartGame()
        {
            ChangeToMainMenu();
        }

        void ReturnToMainMenu_StateChangeNoTrans()
	    {
		    state = GSPlayState.MainMenu;
		
		    windowmainmenu = new WalkoverMan.WindowMainMenu();
		    windowmainmenuimplementation = new WindowMainMenuImplementation();
		    windowmainmenu.implementation = windowmainmenuimplementation;
            windowmainmenuimplementation.window = windowmainmenu;
			
		    windowmainmenuimplementation.clientgsplay = this;

		    windowmainmenu.Owner = windowgamebackground;
		    windowmainmenu.Show();
		
	        menuclosed = false;
            mainmenumusic = JukeboxCreateMainMenu(jukeboxpointer);
	    }

	    internal void Update_MainMenu()
	    {
            if (menuclosed == true)
            {
                windowmainmenu.Close();
                windowmainmenu = null;

                JukeboxSelectThing(jukeboxpointer, mainmenumusic, 1000000);

                state = GSPlayState.WaitForMenu;

                // Called in the same pass, right after the state returns to WaitForMenu.
                Update_EmptyState();
            }
	    }

	    public void WindowMainMenu_Closing()
	    {
		    // Only records the close; the window itself is closed by the next Update_MainMenu
		    // call.
		    menuclosed = true;
	    }		
    }
}
