using System.Windows;
using System.Windows.Controls;

namespace Client
{
    /// <summary>
    /// The WPF application object; wmain creates it before Game() opens the first window.
    /// </summary>
    public class App : Application
    {
    }

    /// <summary>
    /// The background window's handlers, handed on to the game state.
    /// </summary>
    class WindowGameBackgroundImplementation
    {
        internal WalkoverMan.WindowGameBackground window;
        internal ClientGSPlay clientgsplay;

        internal void Button_StartGame(object sender, RoutedEventArgs e)
        {
            clientgsplay.Button_StartGame();
        }
    }

    /// <summary>
    /// The main menu's handlers, handed on to the game state.
    /// </summary>
    class WindowMainMenuImplementation
    {
        internal WalkoverMan.WindowMainMenu window;
        internal ClientGSPlay clientgsplay;

        internal void WindowMainMenu_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            clientgsplay.WindowMainMenu_Closing();
        }
    }
}

namespace WalkoverMan
{
    /// <summary>
    /// The title screen behind every menu: the title label and the Start Game button.
    /// </summary>
    class WindowGameBackground : Window
    {
        internal Client.WindowGameBackgroundImplementation implementation;
        internal Label LabelTitle = new Label();

        public WindowGameBackground()
        {
            var start = new Button { Content = "Start Game" };
            start.Click += (sender, e) => implementation.Button_StartGame(sender, e);
            Content = new StackPanel { Children = { LabelTitle, start } };
        }
    }

    class WindowMainMenu : Window
    {
        internal Client.WindowMainMenuImplementation implementation;

        public WindowMainMenu()
        {
            Closing += (sender, e) => implementation.WindowMainMenu_Closing(sender, e);
        }
    }

    class WindowPause : Window { }

    class WindowQuickItems : Window
    {
        internal Image Image0 = new Image(), Image1 = new Image(), Image2 = new Image(), Image3 = new Image(), Image4 = new Image(),
            Image5 = new Image(), Image6 = new Image(), Image7 = new Image(), Image8 = new Image(), Image9 = new Image();

        public WindowQuickItems()
        {
            Content = new StackPanel { Orientation = Orientation.Horizontal, Children = { Image0, Image1, Image2, Image3, Image4, Image5, Image6, Image7, Image8, Image9 } };
        }
    }

    class WindowScore : Window { }
    class WindowArrowLeft : Window { }
    class WindowArrowRight : Window { }
    class WindowBallNearby : Window { }
    class WindowGameOver : Window { }
}
