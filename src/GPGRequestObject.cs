using UnityEngine;
using System;

/// <summary>
/// OO paradigm for creating a request to perform. Contains two Action delegates: onSuccess and onFail
/// </summary>
public class GPGRequestObject
{
	#region Public Members
	/// <summary>
	/// Callback if the request is successful
	/// </summary>
	public Action onSuccess;

	/// <summary>
	/// Callback if the request fails
	/// </summary>
	public Action onFail;

	/// <summary>
	/// Result of a request that ended before its callbacks were set (true: success, false: fail)
	/// </summary>
	public bool? result;
	#endregion

	/// <summary>
	/// Sets the success callback to this request.
	/// </summary>
	/// <param name="onSuccess">Action to invoke on a successful request</param>
	public GPGRequestObject OnSuccess(Action onSuccess)
	{
		this.onSuccess = onSuccess;

		// Invoke it now if the request already succeeded
		if (result == true && onSuccess != null)
			onSuccess();
		return this;
	}

	/// <summary>
	/// Sets the fail callback to this request.
	/// </summary>
	/// <param name="onFail">Action to invoke on a failed request</param>
	public GPGRequestObject OnFail(Action onFail)
	{
		this.onFail = onFail;

		// Invoke it now if the request already failed
		if (result == false && onFail != null)
			onFail();
		return this;
	}
}
