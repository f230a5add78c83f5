using System.Text;
using Steamworks;
using UnityEngine;

public class SteamManager : MonoBehaviour
{
    private static SteamManager s_instance;
    
    public static SteamManager Instance
    {
        get
        {
            // Creates a GameObject carrying the component when no instance exists yet. Awake then
            // registers it as s_instance.
            return s_instance ?? new GameObject("SteamManager").AddComponent<SteamManager>();
        }
    }

    /// <summary>
    /// Reading this property can create the manager as a side effect.
    /// </summary>
    public static bool Initialized
    {
        get
        {
            return Instance.m_bInitialized;
        }
    }

    private bool m_bInitialized = false;

    private SteamAPIWarningMessageHook_t m_SteamAPIWarningMessageHook;

    private static void SteamAPIDebugTextHook(int nSeverity, StringBuilder pchDebugText)
    {
        Debug.LogWarning(pchDebugText);
    }

    private CallResult<LeaderboardFindResult_t> LeaderboardFindResult;
    private SteamLeaderboard_t _currentLeaderboard;

    /// <summary>
    /// This should only ever get called on first load and after an Assembly reload, You should never Disable the Steamworks Manager yourself.
    /// </summary>
    private void OnEnable()
    {
        if (s_instance == null)
        {
            s_instance = this;
        }

        // The warning hook is installed only after a successful SteamAPI.Init.
        if (!m_bInitialized)
        {
            return;
        }

        if (m_SteamAPIWarningMessageHook == null)
        {
            // Set up our callback to receive warning messages from Steam.
            // You must launch with "-debug_steamapi" in the launch args to receive warnings.
            m_SteamAPIWarningMessageHook = new SteamAPIWarningMessageHook_t(SteamAPIDebugTextHook);
            SteamClient.SetWarningMessageHook(m_SteamAPIWarningMessageHook);
        }
    }

    /// <summary>
    /// This should only ever get called when this script is being unloaded, either as the app quits or when the GameObject it is attached to is Destroyed.
    /// </summary>
    private void OnDestroy()
    {
        // Only the registered instance shuts the API down, so destroyed duplicates leave Steam
        // running.
        if (s_instance != this)
        {
            return;
        }

        s_instance = null;

        if (!m_bInitialized)
        {
            return;
        }

        SteamAPI.Shutdown();
    }

    private void Awake()
    {
        // Only one instance of SteamManager at a time!
        if (s_instance != null)
        {
            Destroy(gameObject);
            return;
        }
        s_instance = this;
        DontDestroyOnLoad(gameObject);
        // Initialize the Steamworks Native API
        // This ensures that everything is initialized and valid.
        if (!Packsize.Test())
        {
            Debug.LogError("[Steamworks.NET] Packsize Test returned false, the wrong version of Steamworks.NET is being run in this platform.", this);
        }
        if (!DllCheck.Test())
        {
            Debug.LogError("[Steamworks.NET] DllCheck Test returned false, One or more of the Steamworks binaries seems to be the wrong version.", this);
        }
        try
        {
            // AppId_t.Invalid is passed as the app id. When this returns true, the game quits so
            // it can be relaunched through Steam.
            if (SteamAPI.RestartAppIfNecessary(AppId_t.Invalid))
            {
                Application.Quit();
                return;
            }
        }
        catch (System.DllNotFoundException e)
        {
            // We catch this exception here, as it will be the first occurrence of it.
            Debug.LogError("[Steamworks.NET] Could not load [lib]steam_api.dll/so/dylib. It's likely not in the correct location. Refer to the README for more details.\n" + e, this);
            Application.Quit();
            return;
        }
        // Every Steam call below depends on this flag. Update does nothing until it is true.
        m_bInitialized = SteamAPI.Init();
        if (!m_bInitialized)
        {
            Debug.LogError("[Steamworks.NET] SteamAPI_Init() failed. Refer to Valve's documentation or the comment above this line for more information.", this);
            return;
        }

        if (Initialized)
        {
            LeaderboardFindResult = CallResult<LeaderboardFindResult_t>.Create(OnLeaderboardFindResult);
        }
    }

    private void OnLeaderboardFindResult(LeaderboardFindResult_t pCallback, bool bIOFailure)
    {
        // The handle is stored only when the leaderboard is found. Otherwise _currentLeaderboard
        // keeps its default value.
        if (pCallback.m_bLeaderboardFound != 0)
        {
            _currentLeaderboard = pCallback.m_hSteamLeaderboard;
        }
    }

    /// <summary>
    /// KeepBest means Steam keeps the higher of the stored score and this score. The call should
    /// come after OnLeaderboardFindResult has set the handle.
    /// </summary>
    public void UploadLeaderBoardScore(int score)
    {
        SteamUserStats.UploadLeaderboardScore(_currentLeaderboard, ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest, 
             score, null, 0);
    }


    bool _leaderboardRequested = false;
    public void FindLeaderboard()
    {
        // Set before the request is sent, so Update makes only one request even if the result
        // never arrives.
        _leaderboardRequested = true;
        SteamAPICall_t hSteamAPICall = SteamUserStats.FindLeaderboard("Best astronauts");
        LeaderboardFindResult.Set(hSteamAPICall);
    }
  
    private void Update()
    {
        if (!m_bInitialized)
        {
            return;
        }

        if (!_leaderboardRequested)
        {
            FindLeaderboard();
        }

        // Run Steam client callbacks
        SteamAPI.RunCallbacks();
    }

}
