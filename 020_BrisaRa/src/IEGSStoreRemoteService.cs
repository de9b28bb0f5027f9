/*
 * Contract that checks EGS DLC and refunds and returns a ProcessedDlcsDto result.
 */
using Catapult.Protocol;
using FallGuys.Store.Protocol.Client.Dtos;
using System;

public interface IEGSStoreRemoteService
{
	IObservable<Result<ProcessedDlcsDto>> CheckEGSDLCAndRefunds();
}
