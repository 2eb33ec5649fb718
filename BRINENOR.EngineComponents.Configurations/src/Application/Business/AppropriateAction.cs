/*
 * Runs or evaluates caller-supplied delegates chosen by OfficeApplication (PowerPoint or Word) and
 * by ShopperType (Slide, Document, Image, Specific). The Action overloads run at most one
 * delegate. The Func overloads return its result, or default(TResult) when the matching delegate
 * is null or the enum value has no case. Overloads keyed first by OfficeApplication forward to the
 * ShopperType-keyed ones and pass null for the other application's delegate. Specific is settled
 * per application: the image delegate wins only when that application's specific delegate is null.
 */
using System;
using BRINENOR.EngineComponents.Configurations.Enums;

namespace BRINENOR.EngineComponents.Configurations.Application.Business
{
    public static class AppropriateAction
    {
        /// <summary>
        /// PowerPoint runs the slide delegate and Word runs the document delegate. Any other
        /// application runs nothing.
        /// </summary>
        public static void ApplyAppropriateAction(this OfficeApplication officeApplication, Action slideDelegate = null, Action documentDelegate = null)
        {
            switch (officeApplication)
            {
                case OfficeApplication.PowerPoint:
                    if (slideDelegate != null) slideDelegate();
                    return;
                case OfficeApplication.Word:
                    if (documentDelegate != null) documentDelegate();
                    return;
            }
        }

        /// <summary>
        /// standardDelegate fills both the slide and document slots, and imageDelegate fills the
        /// image slot and both specific slots. Specific therefore ends up running imageDelegate
        /// under either application, and runs nothing if it is null.
        /// </summary>
        public static void ApplyAppropriateAction(this OfficeApplication officeApplication, ShopperType shopperType, Action standardDelegate = null, Action imageDelegate = null)
        {
            shopperType.ApplyAppropriateAction(officeApplication, standardDelegate, standardDelegate, imageDelegate, imageDelegate, imageDelegate);
        }

        /// <summary>
        /// Under PowerPoint the document delegate is replaced by null, so a Document shopper type
        /// does nothing. Under Word the slide delegate is dropped the same way.
        /// </summary>
        public static void ApplyAppropriateAction(this OfficeApplication officeApplication, ShopperType shopperType, Action slideDelegate = null, Action documentDelegate = null, Action imageDelegate = null, Action ppSpecificDelegate = null, Action wordSpecificDelegate = null)
        {
            switch (officeApplication)
            {
                case OfficeApplication.PowerPoint:
                    shopperType.ApplyAppropriateAction(OfficeApplication.PowerPoint, slideDelegate, null, imageDelegate, ppSpecificDelegate, wordSpecificDelegate);
                    return;
                case OfficeApplication.Word:
                    shopperType.ApplyAppropriateAction(OfficeApplication.Word, null, documentDelegate, imageDelegate, ppSpecificDelegate, wordSpecificDelegate);
                    return;
            }
        }

        /// <summary>
        /// Specific and any unlisted shopper type run nothing here.
        /// </summary>
        public static void ApplyAppropriateAction(this ShopperType shopperType, Action slideDelegate = null, Action documentDelegate = null, Action imageDelegate = null)
        {
            switch(shopperType)
            {
                case ShopperType.Slide:
                    if (slideDelegate != null) slideDelegate();
                    break;
                case ShopperType.Document:
                    if (documentDelegate != null) documentDelegate();
                    break;
                case ShopperType.Image:
                    if (imageDelegate != null) imageDelegate();
                    break;
            }
        }

        /// <summary>
        /// The OfficeApplication argument matters only for Specific.
        /// </summary>
        public static void ApplyAppropriateAction(this ShopperType shopperType, OfficeApplication officeApplication, Action slideDelegate = null, Action documentDelegate = null, Action imageDelegate = null, Action ppSpecificDelegate = null, Action wordSpecificDelegate = null)
        {
            switch (shopperType)
            {
                case ShopperType.Slide:
                    if (slideDelegate != null) slideDelegate();
                    break;
                case ShopperType.Document:
                    if (documentDelegate != null) documentDelegate();
                    break;
                case ShopperType.Image:
                    if (imageDelegate != null) imageDelegate();
                    break;
                case ShopperType.Specific:
                    // This is true when the current application's specific delegate is null and an
                    // image delegate exists. For example, Word with wordSpecificDelegate null and
                    // imageDelegate set runs imageDelegate. For an application other than
                    // PowerPoint or Word, it falls back to default(bool), which is false, and the
                    // overload below then runs nothing.
                    var pictureOption = officeApplication.ApplyActionForResult(() => { return ppSpecificDelegate == null && imageDelegate != null; }, () => { return wordSpecificDelegate == null && imageDelegate != null; });
                    if(pictureOption)
                        imageDelegate();
                    else
                        officeApplication.ApplyAppropriateAction(ppSpecificDelegate, wordSpecificDelegate);
                    break;
            }
        }

        /// <summary>
        /// With no match the result is default(TResult), for example 0 for int, null for string and
        /// false for bool.
        /// </summary>
        public static TResult ApplyActionForResult<TResult>(this OfficeApplication officeApplication, Func<TResult> slideDelegate = null, Func<TResult> documentDelegate = null)
        {
            switch (officeApplication)
            {
                case OfficeApplication.PowerPoint:
                    if (slideDelegate != null) return slideDelegate();
                    break;
                case OfficeApplication.Word:
                    if (documentDelegate != null) return documentDelegate();
                    break;
            }
            return default(TResult);
        }

        /// <summary>
        /// Uses the same slot mapping as the Action overload that takes standard and image
        /// delegates, so Specific returns imageDelegate's result.
        /// </summary>
        public static TResult ApplyActionForResult<TResult>(this OfficeApplication officeApplication, ShopperType shopperType, Func<TResult> standardDelegate = null, Func<TResult> imageDelegate = null)
        {
            return shopperType.ApplyActionForResult(officeApplication, standardDelegate, standardDelegate, imageDelegate, imageDelegate, imageDelegate);
        }

        /// <summary>
        /// Applications other than PowerPoint and Word return default(TResult) without evaluating
        /// any delegate.
        /// </summary>
        public static TResult ApplyActionForResult<TResult>(this OfficeApplication officeApplication, ShopperType shopperType, Func<TResult> slideDelegate = null, Func<TResult> documentDelegate = null, Func<TResult> imageDelegate = null, Func<TResult> ppSpecificDelegate = null, Func<TResult> wordSpecificDelegate = null)
        {
            switch (officeApplication)
            {
                case OfficeApplication.PowerPoint:
                    return shopperType.ApplyActionForResult(OfficeApplication.PowerPoint, slideDelegate, null, imageDelegate, ppSpecificDelegate, wordSpecificDelegate);
                case OfficeApplication.Word:
                    return shopperType.ApplyActionForResult(OfficeApplication.Word, null, documentDelegate, imageDelegate, ppSpecificDelegate, wordSpecificDelegate);
                default:
                    return default(TResult);
            }
        }

        /// <summary>
        /// Slide and Document share standardDelegate. Specific returns default(TResult).
        /// </summary>
        public static TResult ApplyActionForResult<TResult>(this ShopperType shopperType, Func<TResult> standardDelegate = null, Func<TResult> imageDelegate = null)
        {
            switch (shopperType)
            {
                case ShopperType.Slide:
                case ShopperType.Document:
                    if (standardDelegate != null) return standardDelegate();
                    break;
                case ShopperType.Image:
                    if (imageDelegate != null) return imageDelegate();
                    break;
            }
            return default(TResult);
        }

        /// <summary>
        /// Specific and unlisted shopper types return default(TResult).
        /// </summary>
        public static TResult ApplyActionForResult<TResult>(this ShopperType shopperType, Func<TResult> slideDelegate = null, Func<TResult> documentDelegate = null, Func<TResult> imageDelegate = null)
        {
            switch (shopperType)
            {
                case ShopperType.Slide:
                    if (slideDelegate != null) return slideDelegate();
                    break;
                case ShopperType.Document:
                    if (documentDelegate != null) return documentDelegate();
                    break;
                case ShopperType.Image:
                    if (imageDelegate != null) return imageDelegate();
                    break;
            }
            return default(TResult);
        }

        public static TResult ApplyActionForResult<TResult>(this ShopperType shopperType, OfficeApplication officeApplication, Func<TResult> slideDelegate = null, Func<TResult> documentDelegate = null, Func<TResult> imageDelegate = null, Func<TResult> ppSpecificDelegate = null, Func<TResult> wordSpecificDelegate = null)
        {
            switch (shopperType)
            {
                case ShopperType.Slide:
                    if (slideDelegate != null) return slideDelegate();
                    break;
                case ShopperType.Document:
                    if (documentDelegate != null) return documentDelegate();
                    break;
                case ShopperType.Image:
                    if (imageDelegate != null) return imageDelegate();
                    break;
                case ShopperType.Specific:
                    // Uses the same selection as the Action overload. When it is false, the
                    // application's specific delegate is evaluated, or default(TResult) is
                    // returned if that delegate is null.
                    var pictureOption = officeApplication.ApplyActionForResult(() => { return ppSpecificDelegate == null && imageDelegate != null; }, () => { return wordSpecificDelegate == null && imageDelegate != null; });
                    if (pictureOption)
                        return imageDelegate();
                    return officeApplication.ApplyActionForResult(ppSpecificDelegate, wordSpecificDelegate);
            }
            return default(TResult);
        }
    }
}
