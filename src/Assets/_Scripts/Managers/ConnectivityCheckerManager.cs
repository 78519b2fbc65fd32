/*
 * Checks internet access on Android and iOS at intervals by pinging a primary or secondary host,
 * and exposes the result through InternetIsAvailable. Two coroutines share the ping field.
 * ConnectionTester starts a ping when a check is forced or when the back-off interval has passed.
 * CheckPingResult waits for that ping to finish or time out, records the outcome and clears the
 * field so another ping can begin. Each attempt lengthens the wait before the next one, and
 * TestConnection resets that count and forces an immediate check.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ConnectivityCheckerManager : MonoBehaviour
{
    private static ConnectivityCheckerManager instance;

    private const bool ALLOW_CARRIER_DATA_NETWORK = true;
    private const string PRIMARY_PING_ADDRESS = "8.8.8.8";
    private const string SECONDARY_PING_ADDRESS = "8.8.4.4";
    private const float PING_TIMEOUT = 5.0f;
    private const float REPEAT_CHECK_EVERY_SECONDS = 10.0f;
    private const float INCREASE_WAIT_PER_ATTEMPT = 20.0f;

    private Ping ping;
    /// <summary>
    /// True at startup so the first check runs at once; TestConnection sets it again to force
    /// another check.
    /// </summary>
    private bool startPing = true;
    /// <summary>
    /// Flipped after each failure, so consecutive failed checks alternate between the two hosts.
    /// </summary>
    private bool tryOnPrimary = true;
    private float pingStartTime;
    private float lastPingTime;

    /// <summary>
    /// Feeds GetWaitTime, and grows with every started ping and with every skipped check while the
    /// connection is up.
    /// </summary>
    private int attempts;
    private bool internetIsAvailable;
    public static ConnectivityCheckerManager Instance { get { return instance; } }

    public bool InternetIsAvailable
    {
        get
        {
            return internetIsAvailable;
        }
    }

    public bool InternetIsNotAvailableButMandatory
    {
        get
        {
            // Because ALLOW_CARRIER_DATA_NETWORK is true, this currently equals
            // !internetIsAvailable.
            return !internetIsAvailable && ALLOW_CARRIER_DATA_NETWORK;
        }
    }

    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
        instance = this;
    }

    private void Start()
    {
        if (Utils.IsAndroidPlatformOrTarget() || Utils.IsIOSPlatformOrTarget())
        {
            StartCoroutine(ConnectionTester());
            StartCoroutine(CheckPingResult());
        }
        else
        {
            Debug.Log("This platform does not require ConnectivityChecker initialization.");
        }
    }

    private void OnDestroy()
    {
        StopCoroutine(ConnectionTester());
        StopCoroutine(CheckPingResult());
    }

    private IEnumerator ConnectionTester()
    {
        while (true)
        {
            // Wakes when a forced check is requested or when the back-off since lastPingTime has
            // elapsed; with attempts at 2 the gap is 10 + 20 * 2 = 50 seconds.
            yield return new WaitUntil(() => startPing || Time.time - lastPingTime > GetWaitTime());
            if (startPing)
            {
                StartPing();
            }
            else
            {
                if (!internetIsAvailable)
                {
                    StartPing();
                }
                else
                {
                    // While online the ping is skipped, but IncreaseAttempts still resets
                    // lastPingTime and lengthens the next wait.
                    Debug.Log("Internet already available, skipping test (" + attempts + " and wait time " + (Time.time - lastPingTime) + ")");
                    IncreaseAttempts();
                }
            }
        }
    }

    IEnumerator CheckPingResult()
    {
        while (true)
        {
            // This loop only observes pings, so it waits until StartPing creates one.
            yield return new WaitUntil(() => ping != null);

            Debug.Log("A ping is started");

            yield return new WaitUntil(() => ping.isDone || (Time.time - pingStartTime) >= PING_TIMEOUT);

            if (ping.isDone)
            {
                Debug.Log("A ping has done");

                // A finished ping with a negative time counts as no connection.
                if (ping.time >= 0)
                {
                    InternetAvailable();
                }
                else
                {
                    InternetIsNotAvailable();
                }
            }
            else
            {
                Debug.Log("A ping timeout expired");
                InternetIsNotAvailable();
            }
            // Clearing the field lets StartPing create the next ping; while it is set, StartPing
            // refuses to start another.
            ping.DestroyPing();
            ping = null;
        }

    }
    
    public void TestConnection()
    {
        Debug.Log("Forcing a ping to start!");
        startPing = true;
        // Resetting attempts brings the back-off back to its 10-second base.
        attempts = 0;
    }

    private void StartPing()
    {
        if (ping != null)
        {
            Debug.Log("A ping is already in progress!");
            startPing = false;
            return;
        }
        startPing = false;

        // Counted before reachability is checked, so attempts that fail on reachability also
        // extend the wait.
        IncreaseAttempts();

        // Reset now so the property reports no connection while the new ping is in flight.
        internetIsAvailable = false;

        switch (Application.internetReachability)
        {
            case NetworkReachability.ReachableViaCarrierDataNetwork:
                if (!ALLOW_CARRIER_DATA_NETWORK)
                {
                    InternetIsNotAvailable();
                    return;
                }
                break;
            case NetworkReachability.ReachableViaLocalAreaNetwork:
                break;
            // When the network is not reachable, the check fails without sending a ping.
            default:
                InternetIsNotAvailable();
                return;
        }

        ping = new Ping(tryOnPrimary ? PRIMARY_PING_ADDRESS : SECONDARY_PING_ADDRESS);
        pingStartTime = Time.time;
    }

    private void IncreaseAttempts()
    {
        lastPingTime = Time.time;
        attempts++;
    }

    private void InternetIsNotAvailable()
    {
        tryOnPrimary = !tryOnPrimary;                // switching address for next attempt
        internetIsAvailable = false;

        // The reported wait already includes the attempt counted by StartPing.
        Debug.Log("No Internet :( Next Attempt in " + GetWaitTime() + " seconds");
    }

    private void InternetAvailable()
    {
        internetIsAvailable = true;
        Debug.Log("Internet is available!");
    }

    private float GetWaitTime()
    {
        return REPEAT_CHECK_EVERY_SECONDS + (INCREASE_WAIT_PER_ATTEMPT * attempts);
    }
}
