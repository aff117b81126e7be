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
	#endregion

	/// <summary>
	/// Sets the success callback to this request.
	/// </summary>
	/// <param name="onSuccess">Action to invoke on a successful request</param>
	public GPGRequestObject OnSuccess(Action onSuccess)
	{
		this.onSuccess = onSuccess;
		return this;
	}

	/// <summary>
	/// Sets the fail callback to this request.
	/// </summary>
	/// <param name="onFail">Action to invoke on a failed request</param>
	public GPGRequestObject OnFail(Action onFail)
	{
		this.onFail = onFail;
		return this;
	}
}
