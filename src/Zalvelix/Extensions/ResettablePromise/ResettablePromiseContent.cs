/*
 * Wraps an RSG promise so that it can be replaced after it settles, and ties it to a StrangeIoC
 * context's dependency service. Each non-null feature in stallFeaturesTillReady depends on the
 * current promise. When DependOnContextReady is set and a context view exists, each such feature
 * also depends on the view's OnContextReady. Setting a context and resetting both remove the old
 * dependencies first, then change state, then install the dependencies again. A serializable
 * dictionary keys promises by name for the inspector, and extension methods resolve or reject a
 * wrapper that may be null.
 */
using System;
using strange.extensions.context.impl;
using UnityEngine;

namespace Zalvelix.Extensions.ResettablePromise
{
	using Zalvelix.Extensions.Services;
	using Zalvelix.Extensions.Services.api;
	using Zalvelix.Extensions.Services.Unity;
	using Zalvelix.Seed.Context;
	using RSG;
	using strange.extensions.context.api;
	using ValraRia.Collections;

	[Serializable]
	public class ResettablePromiseDictionary : SerializableDictionary<string, ResettablePromise>
	{
		public ResettablePromiseDictionary() : base("Key", "Value", "New Key") { }
	}

	[Serializable]
	public class ResettablePromise
	{
		[Tooltip("Should listed features also depend on the Context to be ready?")]
		public bool DependOnContextReady = true;
		[Tooltip("Designate which features the should wait current Context to be Ready")]
		public DependencyFeatureData[] stallFeaturesTillReady;

		/// <summary>
		/// The promise is created on first access and gets the name that m_promiseName holds at
		/// that moment.
		/// </summary>
		public Promise Promise { get {
				if(m_promise == null)
				{
					m_promise = new Promise();
					m_promise.WithName(m_promiseName);
				}
				return m_promise;
		} }

		private Promise m_promise;
		private StandardContext m_context;
		private string m_promiseName = string.Empty;

		/// <summary>
		/// Returns false when no promise has been created yet, and unlike Promise it does not
		/// create one.
		/// </summary>
		public bool IsResolved {
			get {
				if(m_promise == null) return false;
				return m_promise.CurState == PromiseState.Resolved;
			}
		}

		public void SetStandardContext(StandardContext context)
		{
			UninstallDependencies();
			m_context = context;
			m_promiseName = string.Empty;
			InstallDependencies();
		}

		public void SetStandardContext(StandardContext context, string promiseName)
		{
			UninstallDependencies();
			m_context = context;
			m_promiseName = string.IsNullOrEmpty(promiseName) ? string.Empty : promiseName;
			InstallDependencies();
		}

		public void InstallDependencies()
		{
			if(m_context == null) return;
			var dependencyService = m_context.InjectionBinder.GetInstance<IDependencyService>();
			if(dependencyService == null) return;
			IContextView contextView = m_context.GetContextView() as IContextView;
			for(int i = 0; i < stallFeaturesTillReady.Length; i++)
			{
				var stallFeature = stallFeaturesTillReady[i];
				if(!stallFeature) continue;

				// Reading Promise here creates the promise if none exists yet, so the dependency
				// always refers to a live instance.
				dependencyService.IncludeDependencyFor(stallFeature, Promise);
				if(DependOnContextReady && contextView != null)
					dependencyService.IncludeDependencyFor(stallFeature, contextView.OnContextReady);
			}
		}

		public void UninstallDependencies()
		{
			if(m_context == null) return;
			var dependencyService = m_context.InjectionBinder.GetInstance<IDependencyService>();
			if(dependencyService == null) return;
			IContextView contextView = m_context.GetContextView() as IContextView;
			for(int i = 0; i < stallFeaturesTillReady.Length; i++)
			{
				var stallFeature = stallFeaturesTillReady[i];
				if(!stallFeature) continue;

				// Reset and both SetStandardContext overloads call this before they change the
				// promise or the context, so these exclusions match the earlier inclusions.
				dependencyService.ExcludeDependencyFor(stallFeature, Promise);
				if(DependOnContextReady && contextView != null)
					dependencyService.ExcludeDependencyFor(stallFeature, contextView.OnContextReady);
			}
		}

		// Because the promise can not be resolvued after it is called
		public void Reset()
		{
			// This runs while m_promise still holds the old promise, so the exclusions target the
			// old promise and not the new one.
			UninstallDependencies();
			m_promise = new Promise();
			m_promise.WithName(m_promiseName);
			InstallDependencies();
		}
	}

	public static class ResettablePromiseExtensions
	{
		static public void Resolve(this ResettablePromise target)
		{
			// A null wrapper is ignored, so a caller can resolve an entry that was never assigned
			// without checking first.
			if(target == null) return;
			target.Promise.Resolve();
		}

		static public void Reject(this ResettablePromise target, Exception exception)
		{
			if(target == null) return;
			target.Promise.Reject(exception);
		}

		static public void Reject(this ResettablePromise target, string exceptionMessage)
		{
			if(target == null) return;
			Exception e = new Exception(exceptionMessage);
			target.Promise.Reject(e);
		}
	}
}
