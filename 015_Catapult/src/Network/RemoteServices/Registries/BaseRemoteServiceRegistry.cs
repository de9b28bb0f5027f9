/*
 * Keeps at most one remote service per type key, with registration and lookup both keyed by the
 * generic argument. Duplicates and misses raise dedicated exceptions.
 */
using System;
using System.Collections.Generic;
using Catapult.Network.Exceptions;

namespace Catapult.Network.RemoteServices.Registries
{
    public abstract class BaseRemoteServiceRegistry<TIRemoteService>
    {
        protected readonly Dictionary<Type, TIRemoteService> _remoteServices =
            new Dictionary<Type, TIRemoteService>(8);

        protected BaseRemoteServiceRegistry()
        { }

        public void RegisterService<TService>(TService service) where TService : TIRemoteService
        {
            // The key is the static type argument, not the runtime type, so one object registered
            // as an interface and as its concrete class ends up under two keys.
            var serviceType = typeof(TService);

            if (!_remoteServices.ContainsKey(serviceType))
            {
                _remoteServices.Add(serviceType, service);
            }
            else
            {
                // Registering the same key again throws, leaving the first entry in place.
                throw new CatapultServiceAlreadyRegisteredException(serviceType);
            }
        }

        public TService GetService<TService>() where TService : TIRemoteService
        {
            TIRemoteService service;
            var serviceType = typeof(TService);

            if (_remoteServices.TryGetValue(serviceType, out service))
            {
                // This cast succeeds because the entry was stored under typeof(TService).
                return (TService) service;
            }
            else
            {
                throw new CatapultServiceNotRegisteredException(serviceType);
            }
        }

        public IDictionary<Type, TIRemoteService> GetCopyOfServicesDict()
        {
            // The copy is shallow: a new dictionary that points to the same service instances.
            return new Dictionary<Type, TIRemoteService>(_remoteServices);
        }
    }
}
