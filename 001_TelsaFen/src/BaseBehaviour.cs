/*
 * Base class for scene scripts. It exposes the storage singleton, the cross-scene argument holder
 * and the localization catalog. It also offers request helpers that hand off to Executor, and it
 * loads a scene chosen by script type.
 */
using System;
using Thrift.Protocol;
using TelsaFen.MeldaVel.Client.Net.Http;
using TelsaFen.MeldaVel.Client.Scenes;
using NGettext;
using UniRx;
using TelsaFen.MeldaVel.Client.Util;
using UnityEngine;
using TelsaFen.MeldaVel.Client.Settings;
using UnityEngine.SceneManagement;

/// <summary>
/// Base script for handling messages and load new scene.
/// </summary>
public abstract class BaseBehaviour : MonoBehaviour
{
    private const string BasePostfix = "Behaviour";

    /// <summary>
    /// Call this before reading Storage: until then the auto-property is null.
    /// </summary>
    protected void Initialize()
    {
        Storage = StorageImpl.Instance;
    }

    protected void SetQuality(int qualityLevel)
    {
        QualitySettings.SetQualityLevel(qualityLevel, true);
    }

    protected IStorage Storage { get; private set; }

    protected ArgsBehaviour Args
    {
        get { return ArgsBehaviour.Instance; }
    }

    protected ICatalog Catalog
    {
        get { return Messages.UnsafeInstance().Catalog; }
    }

    public static IObservable<ResultWrapper> ExecuteRaw(BaseHttpRequest request, bool isForceUrl = true)
    {
        return Executor.ExecuteRaw(request, isForceUrl);
    }

    protected IObservable<T> Execute<T>(BaseHttpRequest request, bool isForceUrl = true) where T : TBase, new()
    {
        return Executor.Execute<T>(request, isForceUrl);
    }

    protected void LoadScene(Type type)
    {
        // The scene name is the type name with every "Behaviour" removed, so a type named
        // ArenaBehaviour loads the scene Arena.
        SceneManager.LoadScene(type.Name.Replace(BasePostfix, string.Empty));
    }

    protected virtual void OnApplicationPause(bool isPause)
    {
    }
}
