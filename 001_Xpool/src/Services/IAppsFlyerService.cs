/*
 * Wraps AppsFlyer: conversion data fetched asynchronously and an AppsFlyer id string.
 */
using XPool.Services.Data;
using System.Threading.Tasks;

namespace XPool.Services
{
    public interface IAppsFlyerService
    {
        Task<AppsflyerConversionData> GetAppsflyerConversionData();
        string GetAppsFlyerId();
    }
}
