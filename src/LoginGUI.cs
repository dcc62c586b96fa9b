/*
 * Draws a login overlay with CS2N and LOCAL tabs plus a local account creation form, and replaces
 * Session.current according to each login result. OnGUI reopens the overlay through doLogin
 * whenever no window is open and the current session is not online, then draws only the active
 * window. Login callbacks switch on the result: success may save the typed credentials to
 * PlayerPrefs and closes the window, while failure shows a message and swaps in a NullSession.
 * Return presses become a flag that is set once per press, so holding the key submits only once.
 */
using UnityEngine;
using System.Text;

/// <summary>
/// Displays the login GUI
/// </summary>
public class LoginGUI : MonoBehaviour {
	/// <summary>
	/// Start copies this into enabled; when it is false, drawing stops and a GuestSession replaces
	/// a NullSession.
	/// </summary>
	public bool enableLoginPrompt = false;
	
	/// <summary>
	/// Detects when a keypress occured becomes true
	/// Looking for an ENTER keypress
	/// </summary>

	private bool pressedEnter = false;
	/// <summary>
	/// Stays true from a Return KeyDown until the matching KeyUp, so repeated KeyDown events while
	/// the key is held do not set pressedEnter again.
	/// </summary>
	private bool enterDown = false;

	/// <summary>
	/// Represents the current credentials stored.
	/// Nested class to hide these variables as they should only be accessed internally
	/// </summary>
	private static class CredsStore {
		static readonly byte[] key = Encoding.Default.GetBytes("REPLACE_WITH_CREDENTIAL_OBFUSCATION_KEY");
	
		/// <summary>
		/// XORs each byte with the key byte at the same index modulo the key length; because XOR
		/// with the same key undoes itself at the byte level, one function serves both the password
		/// getter and the setter.
		/// </summary>
		static string crypt(string s) {
			byte[] data = Encoding.Default.GetBytes(s);
			
			for(int i = 0; i < data.Length; i ++)
				data[i] ^= key[i % key.Length];
			
			return Encoding.Default.GetString(data);
		}

		static public string password {
			get { return crypt(PlayerPrefs.GetString("RememberedPassword", string.Empty)); }
			set { PlayerPrefs.SetString("RememberedPassword", crypt(value)); }
		}
		
		static public string username {
			// The username is stored as typed; only the password passes through crypt.
			get { return PlayerPrefs.GetString("RememberedUser", string.Empty); }
			set { PlayerPrefs.SetString("RememberedUser", value); }
		}
		
		static public bool remember {
			// Stored as an int because PlayerPrefs has no bool type; any nonzero value reads as
			// true.
			get { return PlayerPrefs.GetInt("RememberCreds", 0) != 0; }
			set { PlayerPrefs.SetInt("RememberCreds", (value ? 1 : 0)); }
		}
	}
	
	/// <summary>
	/// The active login window, which tells the GUI what options to display.
	/// </summary>
	private enum Window {
		None,
		
		CS2NLogin,
		LocalLogin,
		LocalNewUser
	}	
	/// <summary>
	/// None means the overlay is closed: OnGUI returns early and isWindowOpen reports false.
	/// </summary>
	private Window activeWindow = Window.None;
	
	
	// These fields are exposed to allow setting visual styles through the editor.
	// The author adjusted these with the default unity GUISkin, but it should be possible to change this to a custom login GUI theme during setup
	public Rect loginWindowRect;
	public GUIStyle loginWindowStyle;
	
	public GUIStyle cs2nButtonStyle;
	public GUIStyle localButtonStyle;
	
	public GUIStyle cs2nBackgroundStyle;
	public GUIStyle localBackgroundStyle;
	public GUIStyle localCreateBackgroundStyle;
	
	public GUIStyle credentialBoxStyle;
	
	public GUIStyle cs2nRememberToggleStyle;
	public GUIStyle localRememberToggleStyle;
	
	public GUIStyle cs2nLoginButtonStyle;
	public GUIStyle localLoginButtonStyle;
	public GUIStyle guestLoginButtonStyle;
	
	public GUIStyle createCS2NAccountButtonStyle;
	public GUIStyle createLocalAccountStyle;
	
	public GUIStyle messageStyle;
	public GUIStyle cs2nLogoStyle;
	
	private string username = string.Empty;
	private string password = string.Empty;
	
	// Local Account Info
	private string firstName = string.Empty;
	private string lastName = string.Empty;
	private string section = string.Empty;
	
	
	private string cs2n_message = string.Empty;
	private string local_message = string.Empty;
	
	/// <summary>
	/// Shared by both tabs; each frame the previous value decides whether the old status message is
	/// cleared before the new availability check runs.
	/// </summary>
	private bool available = true;
	
	
	// disable the GUI if disabled via the inspector/config file.
	void Start()	{
		// A disabled component gets no OnGUI calls; doLogin sets enabled back to true when the
		// overlay is needed.
		enabled = enableLoginPrompt;
		
		// In the event that the GUI was disabled, start an GuestSession
		if(!enableLoginPrompt && Session.current is NullSession) {
			Session.current = new GuestSession();
		}
	}
	
	
	
	/// <summary>
	/// Detects the enter key and it's unity update cycle.
	/// It sets two bool fields
	/// pressedEnter : notifies that the key was just pressed
	/// enterDown : indicates the key is still being held down
	/// This also helped prevent the same key from being read constantly during the key's down cycle
	/// </summary>

	private void DetectEnterKey() {
		// Cleared at the start of every OnGUI event, so pressedEnter is true only for the one
		// event that carries the first KeyDown of a press.
		pressedEnter = false;
		
		if(Event.current.keyCode == KeyCode.Return) {
			switch(Event.current.type) {
				case EventType.KeyDown:
					pressedEnter = !enterDown;
					enterDown = true;
					break;
					
				case EventType.KeyUp:
					enterDown = false;
					break;
			}
		}
	}
	
	
	/// <summary>
	/// Called on every gui update cycle.
	/// Used to render the gui and also make determinations
	/// about the window opening logic.
	/// </summary>
	void OnGUI() {
		
		GUI.depth = -100; //Make sure the login overlay is always rendered above any other GUI elements.
		
		//if login window isn't open and they aren't logged in cs2n (Local or Guest), open it
		if(!isWindowOpen() && !Session.current.IsOnline()) {
			// Guarded by isWindowOpen, so doLogin sets up the fields and tab once each time the
			// prompt opens instead of on every event.
			doLogin();
		}
		
		DetectEnterKey();
		
		//if the login window isn't open, skip the rest of this method.
		if(activeWindow == Window.None)
			return;
		
		GUILayout.BeginArea(loginWindowRect, loginWindowStyle);
		
		GUILayout.BeginHorizontal();
		
		//If the local tab is pressed, set the active window to local login
		if(GUILayout.Toggle(activeWindow == Window.LocalLogin, new GUIContent("LOCAL"), localButtonStyle)) {
			activeWindow = Window.LocalLogin;
			cs2n_message = string.Empty;
		}
		
		
		//If the CS2N tab is pressed, set the active window to cs2n login
		if(GUILayout.Toggle(activeWindow == Window.CS2NLogin, new GUIContent("CS2N"), cs2nButtonStyle)) {
			activeWindow = Window.CS2NLogin;
			local_message = string.Empty;
		}
		
		GUILayout.EndHorizontal();
		
		// Check if we are on the CS2N login window
		switch(activeWindow) {
			
			//If so, display the CS2N login window
			case Window.CS2NLogin:
				
				if(!available)
					cs2n_message = string.Empty;
				
				// For example, once the check turns from false to true, the next frame clears the
				// connecting text and no new message is set.
				available = CS2N.IsAvailable();
				
				GUI.enabled = available;
				GUILayout.BeginVertical(cs2nBackgroundStyle); {
					
					if(!available)
						cs2n_message = "Connecting to CS2N...\nMake sure you are connected to the Internet or use a local account";
					
					
					bool loggedIn = Session.current is CS2N;
					// The fields and buttons are disabled while a CS2N session is current, in
					// addition to being disabled while the service is unavailable.
					GUI.enabled &= !loggedIn;
					
					username = GUILayout2.TextField(username, credentialBoxStyle);
					password = GUILayout2.PasswordField(password, '*', credentialBoxStyle);
					
					GUILayout.BeginHorizontal(); {
						CredsStore.remember = GUILayout.Toggle(CredsStore.remember, "REMEMBER ME", cs2nRememberToggleStyle);
						
						// Unchecking the toggle erases the saved credentials right away, not only
						// at the next login.
						if(!CredsStore.remember) {
							CredsStore.username = string.Empty;
							CredsStore.password = string.Empty;
						}
						
						if(GUILayout.Button("LOG IN", cs2nLoginButtonStyle) || pressedEnter) {
							if(!loggedIn) { // User is not already logged in
								cs2n_message = "Logging in...";

								// The new session becomes current before its result arrives, so
								// loggedIn is true on later frames and the form stays disabled
								// until a failure case swaps in a NullSession.
								Session.current = new CS2N();
								Session.current.Login(username, password, (LoginResult result) => {
									switch(result) {
										case LoginResult.SUCCESS:
											if(CredsStore.remember) {
												CredsStore.username = username;
												CredsStore.password = password;
											}
											Debug.Log("CS2N Login Successful");
											
											cs2n_message = string.Empty;
											activeWindow = Window.None;
											// The tab used for a successful login is saved under
											// ActiveLoginTab as the int value of the Window enum.
											PlayerPrefs.SetInt("ActiveLoginTab", (int)Window.CS2NLogin);
											break;
										case LoginResult.ERROR_SEARCH:
											Debug.Log("Login Unsuccessful");
											cs2n_message = "Could not log into CS2N.\nCheck your username and password";
											Session.current = new NullSession();
											break;
										case LoginResult.ERROR_NO_ACCESS:
											Debug.Log("CS2N Unreachable");
											cs2n_message = "Could not connect to CS2N. Please check that you are connected to the Internet.";
											Session.current = new NullSession();
											break;
										case LoginResult.ERROR_UNKNOWN:
											Debug.Log("CS2N Unknown Login Error");
											cs2n_message = "An unknown error occurred when trying to log in to CS2N. Please try again.";
											Session.current = new NullSession();
											break;
									}
								});
							}
						}
					} GUILayout.EndHorizontal();
					
					GUILayout.Label(cs2n_message, messageStyle);
					
					GUILayout.Label(GUIContent.none, cs2nLogoStyle);
					
					if(GUILayout.Button("CREATE CS2N ACCOUNT", createCS2NAccountButtonStyle)) {
						Application.OpenURL("http://www.cs2n.org/signup");
					}

				} GUI.enabled = true;
					GUILayout.EndVertical();
				break;
			
			//The local tab is pressed
			case Window.LocalLogin:				
				if(!available)
					local_message = string.Empty;
				
				// Local availability is checked every frame in the same way as on the CS2N tab.
				available = LocalSession.IsAvailable();
				
				GUILayout.BeginVertical(localBackgroundStyle);
				
				GUI.enabled = available;
				
				if(!available)
					local_message = "You do not have the ability to log in locally on this computer";
				
				//Set up the gui boxes so that users are able to add input (username + password)
				username = GUILayout2.TextField(username, credentialBoxStyle);
				password = GUILayout2.PasswordField(password, '*', credentialBoxStyle);
				
				
				
				
				
				GUILayout.BeginHorizontal();
				{
							
					CredsStore.remember = GUILayout.Toggle(CredsStore.remember, "REMEMBER ME", localRememberToggleStyle);
					
					//Clears the saved credentials if toggle is not set to remember
					if(!CredsStore.remember) {
						CredsStore.username = string.Empty;
						CredsStore.password = string.Empty;
					}
					
					// Allows for the login button as well as "ENTER" to submit the login info
					if(GUILayout.Button("LOG IN", localLoginButtonStyle) || pressedEnter) {
						// No logged-in check guards this button, so each press builds a new
						// LocalSession and starts another login.
						Session.current = new LocalSession();
						Session.current.Login(username, password, (LoginResult result) => {
							switch(result) {
								case LoginResult.SUCCESS:
									if(CredsStore.remember) {
										CredsStore.username = username;
										CredsStore.password = password;
									}
									
									Debug.Log("Local Login Successful");
									
									local_message = string.Empty;
									activeWindow = Window.None;
									PlayerPrefs.SetInt("ActiveLoginTab", (int)Window.LocalLogin);
									break;
								case LoginResult.ERROR_SEARCH:
									Debug.Log("Local login credential mismatch");
									local_message = "Your username or password are incorrect";
									Session.current = new NullSession();
									break;
								case LoginResult.ERROR_NO_ACCESS:
									Debug.Log("Local login access denied");
									local_message = "You do not have the ability to log in locally on this computer";
									Session.current = new NullSession();
									break;
								case LoginResult.ERROR_UNKNOWN:
									Debug.Log("Unknown local login error");
									local_message = "An unknown error occurred when trying to log in. Please try again.";
									Session.current = new NullSession();
									break;
							}
						});
					}
				}
				
				GUILayout.EndHorizontal();
				GUI.enabled = true;
				
				//Prints messages on the gui window
				GUILayout.Label(local_message, messageStyle);
			
			//Button to login as a guest without internet access
			if(GUILayout.Button("LOG IN AS GUEST", guestLoginButtonStyle)) {
				// Guest login needs no credentials and closes the window immediately, recording
				// the local tab as the one last used.
				Session.current = new GuestSession();
				activeWindow = Window.None;
				PlayerPrefs.SetInt("ActiveLoginTab", (int)Window.LocalLogin);
			}
			
			if(GUILayout.Button("CREATE LOCAL ACCOUNT", createLocalAccountStyle)) {
				// Each field starts out holding its own label as text, because the form draws no
				// separate labels.
				firstName = "First Name";
				lastName = "Last Name";
				section = "Section";
				username = "Username";
				password = "Password";
				local_message = string.Empty;
				activeWindow = Window.LocalNewUser;
			}
				
				GUILayout.EndVertical();
				break;
				
				//New Local User will create a new local user account
			case Window.LocalNewUser:

				GUILayout.BeginVertical(localCreateBackgroundStyle);
				
				firstName = GUILayout2.TextField(firstName, credentialBoxStyle);
				lastName = GUILayout2.TextField(lastName, credentialBoxStyle);
				section = GUILayout2.TextField(section, credentialBoxStyle);
				
				username = GUILayout2.TextField(username, credentialBoxStyle);
				password = GUILayout2.PasswordField(password, '*', credentialBoxStyle);
				
				GUILayout.Label(local_message, messageStyle);
				
				if(GUILayout.Button("CREATE ACCOUNT", createLocalAccountStyle) || pressedEnter) {
					
					// All five fields must be non-empty before NewUser is called; otherwise only
					// the message changes.
					if(string.IsNullOrEmpty(firstName) || string.IsNullOrEmpty(lastName) || string.IsNullOrEmpty(section) || string.IsNullOrEmpty(username) || string.IsNullOrEmpty(password)) {
						local_message = "Please fill out all information fields";
					} else {
						LocalSession newLocalSession = new LocalSession();
						// NewUser returns its result directly instead of through a callback; going
						// by the message shown, ERROR_SEARCH here means the username is taken.
						LoginResult newUser = newLocalSession.NewUser(username, password, section, firstName, lastName);
						
						switch (newUser) {
							case LoginResult.SUCCESS:
								Debug.Log("New User Created");
								
								// The new session becomes current and logs in with the same
								// credentials only on success; the other cases leave
								// Session.current as it was.
								Session.current = newLocalSession;
								Session.current.Login(username, password, (LoginResult success) => {
									if(success == LoginResult.SUCCESS) {
										if(CredsStore.remember) {
											CredsStore.username = username;
											CredsStore.password = password;
										}
										
										Debug.Log("Login Successful after creating local user");
										
										local_message = string.Empty;
										activeWindow = Window.None;
										PlayerPrefs.SetInt("ActiveLoginTab", (int)Window.LocalLogin);
									} else {
										Debug.Log("Login Unsuccessful after creating local user: " + System.Enum.GetName(typeof(LoginResult), success));
										local_message = "Could not login with the newly created user account. Please try again";
										Session.current = new NullSession();
									}
								});
								break;
							case LoginResult.ERROR_SEARCH:
								Debug.Log("User already exists");
								local_message = "That username is already taken. Please choose a different one";
								break;
							case LoginResult.ERROR_NO_ACCESS:
								Debug.Log("Access denied when creating user");
								local_message = "You are not able to create new accounts";
								break;
							case LoginResult.ERROR_UNKNOWN:
								Debug.Log("Could not create new user (generic error)");
								local_message = "The new user account could not be created";
								break;
						}
					}
				}
				GUILayout.EndVertical();
				break;
		}
		
		GUILayout.FlexibleSpace();
		GUILayout.EndArea();
	}
		
	/// <summary>
	/// Determines what eindow is opened when the Login prompt appears.
	/// </summary>
	public void doLogin() {
		// This also undoes Start's disabling when enableLoginPrompt was false.
		enabled = true; // Starts the OnGUI call on subsequent update functions.
		
		cs2n_message = string.Empty;
		local_message = string.Empty;
		
		// Saved credentials prefill the fields on both tabs; otherwise both fields are blanked.
		if(CredsStore.remember) {
			username = CredsStore.username;
			password = CredsStore.password;
		} else {
			username = password = string.Empty;
		}
		
		
		// The tab is chosen from the outgoing session's type name: CS2N reopens the CS2N tab,
		// NullSession, GuestSession and LocalSession open the local tab, and any other type falls
		// back to CS2N.
		switch(Session.current.GetType().Name) {
			case "NullSession":
				activeWindow = Window.LocalLogin;
				break;
			case "CS2N":
				activeWindow = Window.CS2NLogin;
				break;
			case "GuestSession":
				activeWindow = Window.LocalLogin;
				break;
			case "LocalSession":
				activeWindow = Window.LocalLogin;
				break;
			default:
				activeWindow = Window.CS2NLogin;
				break;
		}
		
		// The reset must come after the switch above, because the switch reads the session being
		// discarded.
		Session.current = new NullSession();
	}
	
	public bool isWindowOpen() {
		return activeWindow != Window.None;
	}
}
