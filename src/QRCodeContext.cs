/*
 * Shares the inspector-assigned QRSharedData as a singleton in this context only, not
 * cross-context, and maps QRScannerView to QRScannerMediator.
 */
using Zalvelix.Seed.Context;
using strange.extensions.context.impl;
using UnityEngine;

public class QRCodeContext : ContextPlugin
{
    public QRSharedData QRSharedData;

    public override RSG.IPromise BindComponents(StandardContext ctx)
    {
        ctx.InjectionBinder.Bind<QRSharedData>().ToValue(QRSharedData).ToSingleton();

        var mvcsContext = (MVCSContext)ctx;
        mvcsContext.MediationBinder.Bind<QRScannerView>().To<QRScannerMediator>();

        return base.BindComponents(ctx);
    }
}
