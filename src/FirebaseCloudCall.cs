/*
 * Calls a named HTTPS callable Cloud Function with an optional argument dictionary and passes the
 * outcome to delegates. The continuation runs off Unity's main thread, so each callback is
 * enqueued on the caller's queue and runs when the caller drains it. Without a queue, no callback
 * ever fires.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using Firebase.Functions;
using UnityEngine;

/// <typeparam name="T"> represents the data type of return statement </typeparam>  
public class FirebaseCloudCall<T>
	{
    public delegate void OnSuccessDelegate(T result);
	public OnSuccessDelegate onSuccessCallback;

	public delegate void OnFailedDelegate(string exceptionMessage);
	public OnFailedDelegate onFailedCallback;

	protected Firebase.Functions.FirebaseFunctions functions =
    Firebase.Functions.FirebaseFunctions.DefaultInstance;
		
    public FirebaseCloudCall()
    {

    }

		public void CallFunction(string functionName, ConcurrentQueue<Action> executeOnMainThread = null, OnSuccessDelegate onSuccessDelegate = null, OnFailedDelegate onFailedDelegate = null, IDictionary<string, object> dictionary = null)
		{
		// Delegates are added with +=, so calling this more than once on one instance piles up
		// callbacks.
		if (onSuccessDelegate != null)
			onSuccessCallback += onSuccessDelegate;

		if (onFailedDelegate != null)
			onFailedCallback += onFailedDelegate;

		// Only an InvalidOperationException raised synchronously while the call starts is caught;
		// failures of the task itself go to the continuation.
		try
		{
			functions
			.GetHttpsCallable(functionName)
			.CallAsync(dictionary)
			.ContinueWith((task) => {
				if (task.IsFaulted)
				{
					if(onFailedCallback != null && executeOnMainThread != null)
					{
						executeOnMainThread.Enqueue(() =>
						{
							onFailedCallback(task.Exception.Message);
						});
					}
				}
				else
				{
					if(onSuccessCallback != null && executeOnMainThread != null)
					{
						UnityEngine.Debug.Log(task.Result.Data + " of type " + task.Result.Data.GetType());
						// The cast requires that Data actually be a T; a mismatch throws inside
						// the continuation, and then no callback is queued.
						T result = (T)task.Result.Data;
						executeOnMainThread.Enqueue(() =>
						{

							onSuccessCallback(result);
						});
					}
				}
			});
			} catch (System.InvalidOperationException ex)
			{
			Debug.Log(ex);
			}
		}
	}
