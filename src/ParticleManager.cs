using DG.Tweening.Core;
using ElmeNex.Core.Utils;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Manages all particles that has been configured. It adds them to a queue and it plays them sequentially.
/// </summary>
public class ParticleManager : PersistentSingleton<ParticleManager>
{
    public delegate void AllParticlesDidFinish();

    /// <summary>
    /// Class that has all the information to spawn the particle and how it's going to be configured.
    /// </summary>
    public class ParticleData
    {
        public AssetData particleAssetData;
        public RectTransform startPoint;
        public RectTransform endPoint;
        public float emissionRate;
        public float maxParticles;

        public ParticleData()
        {
        }

        public ParticleData(AssetData particleAssetData, RectTransform startPoint, RectTransform endPoint, float emissionRate = -1, float maxParticles = -1)
        {
            this.particleAssetData = particleAssetData;
            this.startPoint = startPoint;
            this.endPoint = endPoint;
            this.emissionRate = emissionRate;
            this.maxParticles = maxParticles;
        }
    }
    public event AllParticlesDidFinish AllParticlesDidFinishEvent;

    /// <summary>
    /// Particle that is being configured.
    /// </summary>
    public ParticleData ParticleConfiguration;

    /// <summary>
    /// Queue of particle that is going to be played.
    /// </summary>
    public Queue<ParticleData> particles = new Queue<ParticleData>();

    private ParticleUIController _particleUiController;
    private ParticleController _particleController;

    /// <summary>
    /// Adds the data to the particle queue. If a particle data is null or has a negative value, it won't override the original value.
    /// </summary>
    /// <param name="data">The data of the particle that is going to be configured.</param>
    public void ConfigureParticle(ParticleData data)
    {
        ParticleConfiguration = new ParticleData();
        ParticleConfiguration.particleAssetData = data.particleAssetData;
        ParticleConfiguration.startPoint = data.startPoint;
        ParticleConfiguration.endPoint = data.endPoint;
        
        if (data.emissionRate != -1)
        {
            ParticleConfiguration.emissionRate = data.emissionRate;
        }

        if (data.maxParticles != -1)
        {
            ParticleConfiguration.maxParticles = data.maxParticles;
        }
        
        particles.Enqueue(ParticleConfiguration);
    }

    /// <summary>
    /// Plays all the particle that are in the queue.
    /// </summary>
    public void SpawnParticlesSequentially()
    {
        if (particles.Count > 0)
        {
            ParticleData particleData = GetNextParticle();
            SpawnParticle(particleData.particleAssetData, particleData.startPoint, particleData.endPoint, particleData.emissionRate, particleData.maxParticles);
        }
        else if (AllParticlesDidFinishEvent != null)
        {
            AllParticlesDidFinishEvent();
        }
    }

    private ParticleData GetNextParticle()
    {
        ParticleData particleData = particles.Dequeue();
        return particleData;
    }

    /// <summary>
    /// Spawns a particle for the UI using the coordinates from the transforms.
    /// </summary>
    /// <param name="particleAssetData">Resource path of the particle.</param>
    /// <param name="startPoint">Start point of the path the particle will follow.</param>
    /// <param name="endPoint">End point of the path the particle will follow.</param>
    /// <param name="emissionRate">The emission rate of the particle. For example, the spawning attempts of each second. </param>
    /// <param name="maxParticles">The max number of particles that can be on screen. </param>
    public ParticleUIController SpawnParticle(AssetData particleAssetData, RectTransform startPoint, RectTransform endPoint, float emissionRate = -1, float maxParticles = -1, bool mirror = false)
    {
        GameObject particle = Resources.Load(particleAssetData.ResourcePath) as GameObject;

        if (particle != null)
        {
            WindowId windowId = WindowId.None;
            Transform particleTransform = Instantiate(particle).transform;
            if (WindowManager.Instance.CurrentPopup != null && WindowManager.Instance.CurrentPopup.GameObject != null)
            {
                particleTransform.SetParent(WindowManager.Instance.CurrentPopup.GameObject.transform);
                windowId = WindowManager.Instance.CurrentPopup.WindowId;
            }
            else
            {
                particleTransform.SetParent(WindowManager.Instance.CurrentWindow.GameObject.transform);
                windowId = WindowManager.Instance.CurrentWindow.WindowId;
            }

            if (mirror)
            {
                particleTransform.transform.localScale = new Vector3(-1, 1, 1);
            }
            else
            {
                particleTransform.transform.localScale = Vector3.one;
            }

            _particleUiController = particleTransform.GetComponent<ParticleUIController>();

            ParticleSystem ps = particleTransform.GetComponent<ParticleSystem>();
                
            if (ps != null)
            {
                if (emissionRate > 0)
                {
                    ParticleSystem.EmissionModule em = ps.emission;
                    em.rate = new ParticleSystem.MinMaxCurve(){constantMax = emissionRate};
                }

                if (maxParticles > 0)
                {
                    ps.maxParticles = (int)maxParticles;
                }
            }
            else
            {
                Debugger.LogError("The particle doesn't have a ParticleSystem script. Destroying");
                Destroy(particleTransform.gameObject);
            }

            if (_particleUiController == null)
            {
                Debugger.LogError("The particle doesn't have a ParticleUIController script. Destroying");
                Destroy(particleTransform.gameObject);
            }
            else
            {
                _particleUiController.OnParticleWillEnd += ParticleUiControllerOnParticleWillEnd;
                _particleUiController.OnParticleCustomEventReached += ParticleUiControllerOnParticleCustomEventReached;
                _particleUiController.SetAndPlay(startPoint, endPoint,windowId);
                
            }
            return  _particleUiController;
        }
        
        Debugger.LogError("Particle: " + particleAssetData + " not found.");
       
        return null;
    }
    
    
    /// <summary>
    /// Spawns a particle for the world using the element transforms.
    /// </summary>
    /// <param name="particleAssetData">Resource path of the particle.</param>
    /// <param name="startPoint">Start point of the path the particle will follow.</param>
    /// <param name="endPoint">End point of the path the particle will follow.</param>
    /// <param name="emissionRate">The emission rate of the particle. For example, the spawning attempts of each second. </param>
    /// <param name="maxParticles">The max number of particles that can be on screen. </param>
    public ParticleController SpawnParticle(AssetData particleAssetData, Transform startPoint, Transform endPoint, float emissionRate = -1, float maxParticles = -1, bool mirror = false)
    {
        GameObject particle = Resources.Load(particleAssetData.ResourcePath) as GameObject;

        if (particle != null)
        {
            Transform particleTransform = Instantiate(particle).transform;

            if (mirror)
            {
                particleTransform.transform.localScale = new Vector3(-1, 1, 1);
            }
            else
            {
                particleTransform.transform.localScale = Vector3.one;
            }
            
            _particleController = particleTransform.GetComponent<ParticleController>();

            ParticleSystem ps = particleTransform.GetComponent<ParticleSystem>();
                
            if (ps != null)
            {
                if (emissionRate > 0)
                {
                    ParticleSystem.EmissionModule em = ps.emission;
                    em.rate = new ParticleSystem.MinMaxCurve(){constantMax = emissionRate};
                }

                if (maxParticles > 0)
                {
                    ps.maxParticles = (int)maxParticles;
                }
            }
            else
            {
                Debugger.LogError("The particle doesn't have a ParticleSystem script. Destroying");
                Destroy(particleTransform.gameObject);
            }

            if (_particleController == null)
            {
                Debugger.LogError("The particle doesn't have a ParticleUIController script. Destroying");
                Destroy(particleTransform.gameObject);
            }
            else
            {
                _particleController.OnParticleWillEnd += ParticleControllerOnParticleWillEnd;
                _particleController.OnParticleCustomEventReached += ParticleControllerOnParticleCustomEventReached;
                _particleController.SetAndPlay(startPoint, endPoint);
                
            }
            return  _particleController;
        }
        
        Debugger.LogError("Particle: " + particleAssetData + " not found.");
       
        return null;
    }

    private void ParticleUiControllerOnParticleCustomEventReached()
    {
        _particleUiController.OnParticleWillEnd -= ParticleUiControllerOnParticleWillEnd;
        _particleUiController.OnParticleCustomEventReached -= ParticleUiControllerOnParticleCustomEventReached;
        
        SpawnParticlesSequentially();
    }

    private void ParticleUiControllerOnParticleWillEnd()
    {
        _particleUiController.OnParticleWillEnd -= ParticleUiControllerOnParticleWillEnd;
        _particleUiController.OnParticleCustomEventReached -= ParticleUiControllerOnParticleCustomEventReached;
        
        SpawnParticlesSequentially();
    }
    private void ParticleControllerOnParticleWillEnd()
    {
        _particleController.OnParticleWillEnd -= ParticleControllerOnParticleWillEnd;
        _particleController.OnParticleCustomEventReached -= ParticleControllerOnParticleCustomEventReached;
        
        SpawnParticlesSequentially();
    }

    private void ParticleControllerOnParticleCustomEventReached()
    {
        _particleController.OnParticleWillEnd -= ParticleControllerOnParticleWillEnd;
        _particleController.OnParticleCustomEventReached -= ParticleControllerOnParticleCustomEventReached;
        
        SpawnParticlesSequentially();
    }
}
