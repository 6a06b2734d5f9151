/*
 * Queues coin rewards from rewarded videos and offer walls and confirms each one through a PlayFab
 * CloudScript function. The static Validate methods wrap the currency code and amount in a ticket
 * and push it into the singleton's ticket queue. A coroutine started in Start takes one ticket per
 * interval while the client is logged in and sends it to the matching CloudScript function. The
 * result and error callbacks get the ticket back through CustomData and either discard it or
 * requeue it until its attempt count reaches the limit. Init must run before either Validate
 * method, because Instance returns null otherwise.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PlayFab;
using PlayFab.ClientModels;
using System;
using System.Text.RegularExpressions;


public class PlayFabCoinsValidator : MonoBehaviour 
{
    #region public methods
    /// <summary>
    /// Repeated calls do nothing once an instance is set; otherwise it adopts a validator already
    /// in the scene, and creates a new GameObject only when none exists.
    /// </summary>
    public static void Init () 
    {
        if( instance != null )
            return;
        
        instance = GameObject.FindObjectOfType<PlayFabCoinsValidator>();
        
        // If there isn't one in the scene already, create one
        if( instance == null )
        {
            GameObject newObject = new GameObject( "PlayFab Coins Validator" );
            instance = newObject.AddComponent<PlayFabCoinsValidator>();
            
            // Keeps the validator and its pending tickets alive across scene loads.
            GameObject.DontDestroyOnLoad( newObject );
        }
    }

    /// <summary>
    /// Validates the rewarded video coins.
    /// </summary>
    /// <param name="currencyCode"> The currency code of the coins </param>
    /// <param name="amount"> The amount of coins returned from the IAA service </param>
    public static void ValidateRewardedVideoCoins( string currencyCode, int amount )
    {
        PlayFabRewardedVideoTicket ticket = new PlayFabRewardedVideoTicket
        {
            currencyCode = currencyCode,
            amount = amount
        };
        
        // Before Init, Instance logs an error and returns null, so this dereference throws a
        // NullReferenceException.
        Instance.ticketQueue.QueueTicket( ticket );
    }

    public static void ValidateOfferWallCoins( string currencyCode, int amount )
    {
        PlayFabOfferWallTicket ticket = new PlayFabOfferWallTicket
        {
            currencyCode = currencyCode,
            amount = amount
        };

        Instance.ticketQueue.QueueTicket( ticket );
    }
    #endregion

    #region private methods
    // Called right after init
    void Awake()
    {
        // The queue is built here, not in Start, because AddComponent runs Awake at once; tickets
        // queued right after Init therefore have a queue to go into.
        ticketQueue = new PlayFabTicketQueue();
    }
    
	// Use this for initialization
	void Start ()
	{
	    // Starts the processing loop, which keeps running for the component's lifetime.
	    StartCoroutine( ProcessQueue() );
	}

    private IEnumerator ProcessQueue()
    {
        isProcessingQueue = true;
        
        do
        {
            // While logged out, tickets stay queued and are picked up on a later pass once a login
            // succeeds.
            if ( PlayFabClientAPI.IsClientLoggedIn() )
            {
                PlayFabTicket ticket = ticketQueue.ProcessNextTicket();
                if ( ticket != null )
                {
                    // The attempt is counted before dispatch so TryToRequeueTicket sees it; with a
                    // limit of 5, a ticket whose fifth attempt fails is discarded instead of
                    // requeued.
                    ticket.validationAttempts++;
                    if ( ticket is PlayFabReceiptTicket )
                    {
                        ValidateReceiptTicket( ticket as PlayFabReceiptTicket );
                    }
                    else if ( ticket is PlayFabRewardedVideoTicket )
                    {
                        ValidateRewardedVideoTicket( ticket as PlayFabRewardedVideoTicket );
                    }
                    else if ( ticket is PlayFabOfferWallTicket )
                    {
                        ValidateOfferWallTicket( ticket as PlayFabOfferWallTicket );
                    }
                    else
                    {
                        Debug.LogError( "Can't process unknown ticket type: " + ticket );
                    }
                }
            }

            // At most one ticket is dispatched per interval, so a backlog of 10 tickets takes at
            // least 10 seconds to send.
            yield return new WaitForSeconds( processInterval );
        } while( isProcessingQueue );
    }

    /// <summary>
    /// Returns false once the ticket has used all its attempts; the caller then discards it.
    /// </summary>
    bool TryToRequeueTicket( PlayFabTicket ticket )
    {
        if ( ticket.validationAttempts < maxTicketValidationAttempts )
        {
            ticketQueue.QueueTicket( ticket );
            return true;
        }

        Debug.LogWarning( "Cannot requeue " + ticket + ", no attempts remaining" );
        return false;
    }

    void ValidateReceiptTicket( PlayFabReceiptTicket receiptTicket )
    {
    }

    void ValidateRewardedVideoTicket( PlayFabRewardedVideoTicket ticket )
    {
        // The anonymous object's property names, currCode and amount, are the argument fields the
        // CloudScript function receives; Latest selects the newest deployed revision.
        ExecuteCloudScriptRequest request = new ExecuteCloudScriptRequest
        {
            FunctionName = validateRewardedVideoPrize_FunctionName,
            FunctionParameter = new
            {
                currCode = ticket.currencyCode,
                amount = ticket.amount
            },
            GeneratePlayStreamEvent = true,
            RevisionSelection = CloudScriptRevisionOption.Latest
        };

        // Passing the ticket as custom data lets the callbacks tell which ticket this response
        // belongs to.
        PlayFabClientAPI.ExecuteCloudScript( request, OnValidateRewardResult, OnValidationError, ticket );
    }

    void ValidateOfferWallTicket( PlayFabOfferWallTicket ticket )
    {
        ExecuteCloudScriptRequest request = new ExecuteCloudScriptRequest
        {
            FunctionName = validateOfferWallPrize_FunctionName,
            FunctionParameter = new
            {
                currCode = ticket.currencyCode,
                amount = ticket.amount
            },
            GeneratePlayStreamEvent = true,
            RevisionSelection = CloudScriptRevisionOption.Latest
        };

        // Uses the same callbacks as the rewarded video path, so both ticket types are judged by
        // the same reward check.
        PlayFabClientAPI.ExecuteCloudScript( request, OnValidateRewardResult, OnValidationError, ticket );
    }

    void OnValidateRewardResult( ExecuteCloudScriptResult result )
    {
        // Recovers the ticket that was passed as custom data to ExecuteCloudScript.
        PlayFabTicket ticket = result.CustomData as PlayFabTicket;
        
        // Start out requeud and remove it if there is no error in the result
        bool requeueTicket = true;

        // A script error is only logged; whether the ticket is requeued depends solely on the
        // reward field below.
        if ( result.Error != null )
            LogCloudScriptError( result.Error );

        // UGH!! PlayFab no error when response is (null)
        LogCloudScriptLogs( result.Logs.ToArray() );

        // Success means FunctionResult is a JSON object whose reward key holds another JSON
        // object. For example, {"reward":{}} counts as validated, while {"reward":null}, a missing
        // key or a non-object value leaves the ticket to be requeued.
        PlayFab.Json.JsonObject data = result.FunctionResult as PlayFab.Json.JsonObject;
        if ( data != null && data.ContainsKey( "reward" ) )
        {
            // Weirdly, there actually isn't any reward data we need to do anything with, excpet to check for null
            object rewardObj = data[ "reward" ];
            PlayFab.Json.JsonObject rewardData = rewardObj as PlayFab.Json.JsonObject;
            if ( rewardData != null )
            {
                requeueTicket = false;
            }
        }

        if ( requeueTicket == false )
        {
            // Validated tickets leave the queue for good.
            ticketQueue.DiscardTicket( ticket );
        }
        else
        {
            if ( TryToRequeueTicket( ticket ) == false )
            {
                ticketQueue.DiscardTicket( ticket );
            }
        }
    }

    /// <summary>
    /// Request failures arrive here instead of in OnValidateRewardResult.
    /// </summary>
    void OnValidationError( PlayFabError error )
    {
        LogRequestError( error );

        // Returns before the ticket is requeued or discarded.
        if ( error.Error == PlayFabErrorCode.ReceiptAlreadyUsed )
        {
            // This receipt has already been processed, bail
            return;
        }
        
        // We're not authenticated, log back in
        if ( error.Error == PlayFabErrorCode.NotAuthenticated || error.Error == PlayFabErrorCode.NotAuthenticated )
        {
            // The login is started but not awaited; ProcessQueue holds off dispatching until
            // IsClientLoggedIn is true again.
            PlayFabLoginManager.AutoLogin( playFabProfile =>
            {
            } );
        }

        PlayFabTicket ticket = error.CustomData as PlayFabTicket;
        if ( TryToRequeueTicket( ticket ) == false )
        {          
            ticketQueue.DiscardTicket( ticket );

            // Only receipt tickets alert the user on their final failure; coin tickets are dropped
            // with just the warning from TryToRequeueTicket.
            if ( ticket is PlayFabReceiptTicket )
            {
                Debug.LogWarning( "Can't validate receipt - notifying user" );
                StandardAlertBox.ShowError( "${InvalidReceiptAlertTitle}", "${InvalidReceiptAlertBody}", "${InvalidReceiptAlertCancelButtonTitle}", "${InvalidReceiptAlertContactButtonTitle}", ( alertBox, buttonIndex ) =>
                {
                    // User pressed the "Cancel" button ( which is actually the Contact Support Button )
                    if ( buttonIndex == 1 )
                    {
                        // Stays null when no main profile is loaded, and the help email is then
                        // composed without an ID.
                        string playerID = null;
                        iMainProfile profile = ProfileManager.mainProfile;
                        if ( profile != null )
                            playerID = profile.membershipId;
                        
                        QUAVITO.EmailComposer.ComposeHelpEmail( playerID, "There was a problem issuing my coins\n\n" );
                    }
                } );
            }
        }
    }

    void LogRequestError( PlayFabError error )
    {
        Debug.LogWarning( "PlayFab Request Error: " + error.ToString() );

        // Combines three parts into one warning: the HTTP status, the error code with its message,
        // and one line per ErrorDetails entry as formatted by KeyValuePair.ToString.
        string http = string.Format( "HTTP:{0}", error.HttpCode );
        string errorData = string.Format( "ERROR:{0} -- {1}", error.Error, error.ErrorMessage );
        string errorDetails = string.Empty;
        if ( error.ErrorDetails != null )
        {
            foreach( KeyValuePair< string, List< string > > d in error.ErrorDetails )
                errorDetails += string.Format( "{0} \n", d.ToString() );
        }
        
        Debug.LogWarning( string.Format( "{0}\n {1}\n {2}\n", http, errorData, errorDetails ) );
    }

    void LogCloudScriptError( ScriptExecutionError error )
    {
        Debug.LogWarning( "PlayFab Cloud Script Error: " + error.Error + ", " + error.Message  );
        // The stack trace is logged only when the script returned one.
        if ( string.IsNullOrEmpty( error.StackTrace ) == false )
        {
            Debug.LogWarning( "Stack Trace: " + error.StackTrace );
        }
    }

    void LogCloudScriptLogs( LogStatement[] logs )
    {
        // Only Error and Info entries are forwarded, Error as a warning; entries at any other
        // level are ignored.
        foreach ( LogStatement log in logs )
        {
            if ( log.Level == "Error" )
            {
                Debug.LogWarning("Log." + log.Level + ": " + log.Message + ", " + log.Data);
            }
            else if ( log.Level == "Info" )
            {
                Debug.Log("Log." + log.Level + ": " + log.Message + ", " + log.Data);
            }
        }
    }


    // Helper function to parse out the price
    public static int ConvertPriceToPennies( string price )
    {
        // Keeps only the digits, so "$4.99" becomes "499" and returns 499, and "1,299.00" returns
        // 129900. int.Parse throws if no digits remain or the number exceeds int.MaxValue.
        string strippedPrice = Regex.Replace( price, "[^0-9]", string.Empty, RegexOptions.None );
        int intPrice = int.Parse( strippedPrice );
        return intPrice;
    }
    #endregion

    #region private variables
    /// <summary>
    /// Names of the CloudScript functions that check each kind of prize.
    /// </summary>
    public const string validateRewardedVideoPrize_FunctionName = "validateRewardedVideoPrize";
    public const string validateOfferWallPrize_FunctionName = "validateOfferWallPrize";

    const float processInterval = 1.0f;
    /// <summary>
    /// Total dispatches allowed per ticket, counting the first.
    /// </summary>
    const int maxTicketValidationAttempts = 5;
    
    // Singleton instance
    static PlayFabCoinsValidator instance = null;
    
    // Tries to keep from calling this methods multiple times
    bool isProcessingQueue = false;

    // Processes Tickets
    PlayFabTicketQueue ticketQueue;
    
    /// <summary>
    /// Logs an error and returns null until Init has set the instance; callers dereference the
    /// result directly.
    /// </summary>
    static PlayFabCoinsValidator Instance
    {
        get
        {
            if( instance == null )
            {
                Debug.LogError( "PlayFabCoinsValidator.Init() must be called first" );
                return null;
            }
            
            return instance;
        }
    }
    #endregion
}
