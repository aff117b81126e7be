using UnityEngine;

/// <summary>
/// Helper for non-mono classes that need to run coroutines
/// </summary>
public class MonoRunner : MonoSingleton<MonoRunner> 
{}
