// The game's files reach the service registry as ServiceLocator.Service<T> from any namespace.
global using ServiceLocator = FG.Common.ServiceLocator;
