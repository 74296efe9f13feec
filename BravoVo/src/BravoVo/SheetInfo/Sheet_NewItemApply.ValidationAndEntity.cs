/*
 * Checks the new-item application form and turns its controls into a NewItemApplyEntity, as two
 * private members of the Sheet_NewItemApply page. ValidateControlInfo walks the inputs in a fixed
 * order and stops at the first failure. On a failure it shows one info message, often moves focus
 * to that control, and returns false; true means every rule passed. GetEntity reads the same
 * controls plus the page's flowId and isNewEntity fields, and converts text, combo selections,
 * check boxes and radio buttons into typed entity fields. GetEntity runs no checks of its own, so
 * its values are bounded only if ValidateControlInfo returned true before it was called.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Quanerel.Core;
using ElleRio;
using ElleRio.BaseInfo;
using BravoVo.FuctionForm;
using PelroTor;

namespace BravoVo.SheetInfo
{
    public partial class Sheet_NewItemApply : Pageborder
    {
        #region 验证
        /// <summary>
        /// Each failing rule sets result to false and returns at once, so later fields are never
        /// examined and the user fixes problems one at a time in form order. When a rule is added,
        /// its position in this sequence decides which message the user sees first.
        /// </summary>
        private bool ValidateControlInfo()
        {
            bool result = true;
            // The item code is optional. When given, it must consist solely of ASCII letters,
            // digits, underscore, dot or hyphen: "AB-01_2" matches, while "AB 01" fails on the
            // space.
            if (!BaseUtil.IsEmpty(BaseUtil.VarToStr(txtItemId.Text)))
            {
                System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("^[a-zA-Z0-9_.-]+$");
                if (!regex.IsMatch(BaseUtil.VarToStr(txtItemId.Text)))
                {
                    txtItemId.Focus();
                    MessageHelper.ShowInfo("商品编码只能输入数字、字母、下划线");
                    result = false;
                    return result;
                }
            }

            // The barcode is optional and allows only ASCII letters, digits and hyphen. The star
            // quantifier would also match an empty string, but the IsEmpty guard means empty input
            // never reaches the regex.
            if (!BaseUtil.IsEmpty(BaseUtil.VarToStr(txtBarcode.Text)))
            {
                System.Text.RegularExpressions.Regex regex1 = new System.Text.RegularExpressions.Regex("^[A-Za-z0-9-]*$");
                if (!regex1.IsMatch(BaseUtil.VarToStr(txtBarcode.Text)))
                {
                    txtBarcode.Focus();
                    MessageHelper.ShowInfo("国际条码只能输入数字和字母");
                    result = false;
                    return result;
                }
            }

            // Name and short name are both required, and each is checked for presence before
            // length (100 and 50). The two length failures leave focus where it was, unlike the
            // empty-field branches, which focus the box.
            if (BaseUtil.IsEmpty(txtItemName.Text))
            {
                txtItemName.Focus();
                MessageHelper.ShowInfo("请输入商品名称");
                result = false;
                return result;
            }
            else if (!BaseUtil.LenValidate(txtItemName.Text, 100))
            {
                MessageHelper.ShowInfo("商品名称长度不能超过100位字符（50个汉字）");
                result = false;
                return result;
            }
            else if (BaseUtil.IsEmpty(txtSubName.Text))
            {
                txtSubName.Focus();
                MessageHelper.ShowInfo("请输入商品简称");
                result = false;
                return result;
            }
            else if (!BaseUtil.LenValidate(txtSubName.Text, 50))
            {
                MessageHelper.ShowInfo("商品简称长度不能超过50位字符（25个汉字）");
                result = false;
                return result;
            }
            // The mnemonic code (limit 20), size (limit 50) and place of origin (limit 100) are
            // optional. Their lengths are tested only when text is present, and a failure shows a
            // message without moving focus.
            if (!BaseUtil.IsEmpty(txtMnemonicCode.Text))
            {
                if (!BaseUtil.LenValidate(txtMnemonicCode.Text, 20))
                {
                    MessageHelper.ShowInfo("助记码长度不能超过20位字符（10个汉字）");
                    result = false;
                    return result;
                }
            }
            if (!BaseUtil.IsEmpty(txtSize.Text))
            {
                if (!BaseUtil.LenValidate(txtSize.Text, 50))
                {
                    MessageHelper.ShowInfo("规格长度不能超过50位字符（25个汉字）");
                    result = false;
                    return result;
                }
            }
            if (!BaseUtil.IsEmpty(txtProductPlace.Text))
            {
                if (!BaseUtil.LenValidate(txtProductPlace.Text, 100))
                {
                    MessageHelper.ShowInfo("产地长度不能超过100位字符（50个汉字）");
                    result = false;
                    return result;
                }
            }

            // Unit, category and brand are required lookups. None of them receives focus on
            // failure, so the user must locate the field from the message alone.
            if (BaseUtil.IsEmpty(txtUnitId.Text))
            {
                MessageHelper.ShowInfo("请输入包装单位");
                result = false;
                return result;
            }
            else if (BaseUtil.IsEmpty(txtItemClsId.Text))
            {
                MessageHelper.ShowInfo("请输入类别");
                result = false;
                return result;
            }
            else if (BaseUtil.IsEmpty(txtItemBrandId.Text))
            {
                MessageHelper.ShowInfo("请输入品牌");
                result = false;
                return result;
            }
            else if (object.Equals(User.posBranchProperty, "7"))     //总公司需维护商品的供应商、扣点信息
            {
                if (BaseUtil.IsEmpty(txtSupplierId.Text))
                {
                    MessageHelper.ShowInfo("请输入主供应商");
                    result = false;
                    return result;
                }
                else if (object.Equals(BaseUtil.DecodeKeyAsStr(txtSellWay.Text), "B"))
                {
                    if (!BaseUtil.IsEmpty(txtPoolRate.Text))
                    {
                        // The format test runs before the 0 to 100 range test. "12.5" and "3.1415"
                        // match the pattern, "3.14159" fails it, and "150" matches but then fails
                        // the range.
                        System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("^[0-9]+(.[0-9]{1,4})?$");
                        if (!regex.IsMatch(BaseUtil.VarToStr(txtPoolRate.Text)))
                        {
                            txtPoolRate.Focus();
                            MessageHelper.ShowInfo("联营扣点为数字，最多包含4位小数");
                            result = false;
                            return result;
                        }
                        else if (BaseUtil.VarToFloat(txtPoolRate.Text) > 100 || BaseUtil.VarToFloat(txtPoolRate.Text) < 0)
                        {
                            txtPoolRate.Focus();
                            MessageHelper.ShowInfo("联营扣点范围：0到100");
                            result = false;
                            return result;
                        }
                    }
                }
            }

            // The purchase, wholesale and delivery units are required, and so are their three
            // factors. The chain stops at the first missing or out-of-range entry.
            if (BaseUtil.IsEmpty(txtPurchaseUnit.Text))
            {
                MessageHelper.ShowInfo("请输入采购单位");
                result = false;
                return result;
            }
            else if (BaseUtil.IsEmpty(txtSalesUnit.Text))
            {
                MessageHelper.ShowInfo("请输入批发单位");
                result = false;
                return result;
            }
            else if (BaseUtil.IsEmpty(txtDeliveryUnit.Text))
            {
                MessageHelper.ShowInfo("请输入配送单位");
                result = false;
                return result;
            }
            else if (BaseUtil.IsEmpty(txtPurchaseUnitFactor.Text))
            {
                txtPurchaseUnitFactor.Focus();
                MessageHelper.ShowInfo("请输入采购规格");
                result = false;
                return result;
            }
            else if (BaseUtil.VarToFloat(txtPurchaseUnitFactor.Text) > 9999 || BaseUtil.VarToFloat(txtPurchaseUnitFactor.Text) < 1)
            {
                txtPurchaseUnitFactor.Focus();
                MessageHelper.ShowInfo("采购规格范围：1到9999");
                result = false;
                return result;
            }
            else if (BaseUtil.IsEmpty(txtSalesUnitFactor.Text))
            {
                txtSalesUnitFactor.Focus();
                MessageHelper.ShowInfo("请输入批发规格");
                result = false;
                return result;
            }
            else if (BaseUtil.VarToFloat(txtSalesUnitFactor.Text) > 9999 || BaseUtil.VarToFloat(txtSalesUnitFactor.Text) < 1)
            {
                txtSalesUnitFactor.Focus();
                MessageHelper.ShowInfo("批发规格范围：1到9999");
                result = false;
                return result;
            }
            else if (BaseUtil.IsEmpty(txtDeliveryUnitFactor.Text))
            {
                txtDeliveryUnitFactor.Focus();
                MessageHelper.ShowInfo("请输入配送规格");
                result = false;
                return result;
            }
            else if (BaseUtil.VarToFloat(txtDeliveryUnitFactor.Text) > 9999 || BaseUtil.VarToFloat(txtDeliveryUnitFactor.Text) < 1)
            {
                txtDeliveryUnitFactor.Focus();
                MessageHelper.ShowInfo("配送规格范围：1到9999");
                result = false;
                return result;
            }
            // The third-party code (limit 30) and the memo (limit 100) are optional and
            // length-checked only when present, without moving focus.
            if (!BaseUtil.IsEmpty(txtThirdPartyID.Text))
            {
                if (!BaseUtil.LenValidate(txtThirdPartyID.Text, 30))
                {
                    MessageHelper.ShowInfo("第三方编码长度不能超过30位字符（15个汉字）");
                    result = false;
                    return result;
                }
            }
            if (!BaseUtil.IsEmpty(txtMemo.Text))
            {
                if (!BaseUtil.LenValidate(txtMemo.Text, 100))
                {
                    MessageHelper.ShowInfo("备注长度不能超过100位字符（50个汉字）");
                    result = false;
                    return result;
                }
            }
            // The purchase price is optional. The 0 to 999999 range test runs before the
            // four-decimal pattern, so "1000000" reports the range message and "5.12345" reports
            // the format message.
            if (!BaseUtil.IsEmpty(txtPurchasePrice.Text))
            {
                if (BaseUtil.VarToFloat(txtPurchasePrice.Text) > 999999 || BaseUtil.VarToFloat(txtPurchasePrice.Text) < 0)
                {
                    txtPurchasePrice.Focus();
                    MessageHelper.ShowInfo("进货价范围：0到999999");
                    result = false;
                    return result;
                }
                // The pattern is one or more digits, optionally followed by one character and one
                // to four digits. "8", "8.5" and "8.1234" match. A negative value never reaches
                // this line, because it already fails the lower bound above.
                System.Text.RegularExpressions.Regex regex2 = new System.Text.RegularExpressions.Regex("^[0-9]+(.[0-9]{1,4})?$");
                if (!regex2.IsMatch(BaseUtil.VarToStr(txtPurchasePrice.Text)))
                {
                    txtPurchasePrice.Focus();
                    MessageHelper.ShowInfo("进货价为数字，最多包含4位小数");
                    result = false;
                    return result;
                }
            }
            // The retail price is the only required price. The emptiness test comes first, so an
            // empty box gets the "please enter" message rather than a range message.
            if (BaseUtil.IsEmpty(txtRetailPrice.Text))
            {
                txtRetailPrice.Focus();
                MessageHelper.ShowInfo("请输入零售价");
                result = false;
                return result;
            }
            // Unlike the other prices, the retail price must be strictly greater than 0: "0"
            // fails, "0.01" passes, and 999999 itself is still allowed by this comparison.
            if (BaseUtil.VarToFloat(txtRetailPrice.Text) > 999999 || BaseUtil.VarToFloat(txtRetailPrice.Text) <= 0)
            {
                txtRetailPrice.Focus();
                MessageHelper.ShowInfo("零售价范围：大于0小于999999");
                result = false;
                return result;
            }
            // The retail price uses the same four-decimal pattern as the purchase price, checked
            // after the range.
            System.Text.RegularExpressions.Regex regex3 = new System.Text.RegularExpressions.Regex("^[0-9]+(.[0-9]{1,4})?$");
            if (!regex3.IsMatch(BaseUtil.VarToStr(txtRetailPrice.Text)))
            {
                txtRetailPrice.Focus();
                MessageHelper.ShowInfo("零售价为数字，最多包含4位小数");
                result = false;
                return result;
            }
            // The wholesale price follows the purchase-price rule: optional, 0 to 999999
            // inclusive, then at most four decimals. Zero is accepted here even though the retail
            // price rejects it.
            if (!BaseUtil.IsEmpty(txtSalesPrice.Text))
            {
                if (BaseUtil.VarToFloat(txtSalesPrice.Text) > 999999 || BaseUtil.VarToFloat(txtSalesPrice.Text) < 0)
                {
                    txtSalesPrice.Focus();
                    MessageHelper.ShowInfo("批发价范围：0到999999");
                    result = false;
                    return result;
                }
                System.Text.RegularExpressions.Regex regex4 = new System.Text.RegularExpressions.Regex("^[0-9]+(.[0-9]{1,4})?$");
                if (!regex4.IsMatch(BaseUtil.VarToStr(txtSalesPrice.Text)))
                {
                    txtSalesPrice.Focus();
                    MessageHelper.ShowInfo("批发价为数字，最多包含4位小数");
                    result = false;
                    return result;
                }
            }
            // The delivery price follows the same optional range-then-format rule as the wholesale
            // price.
            if (!BaseUtil.IsEmpty(txtDeliveryPrice.Text))
            {
                if (BaseUtil.VarToFloat(txtDeliveryPrice.Text) > 999999 || BaseUtil.VarToFloat(txtDeliveryPrice.Text) < 0)
                {
                    txtDeliveryPrice.Focus();
                    MessageHelper.ShowInfo("配送价范围：0到999999");
                    result = false;
                    return result;
                }
                System.Text.RegularExpressions.Regex regex5 = new System.Text.RegularExpressions.Regex("^[0-9]+(.[0-9]{1,4})?$");
                if (!regex5.IsMatch(BaseUtil.VarToStr(txtDeliveryPrice.Text)))
                {
                    txtDeliveryPrice.Focus();
                    MessageHelper.ShowInfo("配送价为数字，最多包含4位小数");
                    result = false;
                    return result;
                }
            }
            // VipPrice through VipPrice5 repeat the identical rule one after another. Each block
            // names its own field in the message and focuses only its own box.
            if (!BaseUtil.IsEmpty(txtVipPrice.Text))
            {
                if (BaseUtil.VarToFloat(txtVipPrice.Text) > 999999 || BaseUtil.VarToFloat(txtVipPrice.Text) < 0)
                {
                    txtVipPrice.Focus();
                    MessageHelper.ShowInfo("会员价范围：0到999999");
                    result = false;
                    return result;
                }
                System.Text.RegularExpressions.Regex regex6 = new System.Text.RegularExpressions.Regex("^[0-9]+(.[0-9]{1,4})?$");
                if (!regex6.IsMatch(BaseUtil.VarToStr(txtVipPrice.Text)))
                {
                    txtVipPrice.Focus();
                    MessageHelper.ShowInfo("会员价为数字，最多包含4位小数");
                    result = false;
                    return result;
                }
            }
            if (!BaseUtil.IsEmpty(txtVipPrice2.Text))
            {
                if (BaseUtil.VarToFloat(txtVipPrice2.Text) > 999999 || BaseUtil.VarToFloat(txtVipPrice2.Text) < 0)
                {
                    txtVipPrice2.Focus();
                    MessageHelper.ShowInfo("会员价一范围：0到999999");
                    result = false;
                    return result;
                }
                System.Text.RegularExpressions.Regex regex7 = new System.Text.RegularExpressions.Regex("^[0-9]+(.[0-9]{1,4})?$");
                if (!regex7.IsMatch(BaseUtil.VarToStr(txtVipPrice2.Text)))
                {
                    txtVipPrice2.Focus();
                    MessageHelper.ShowInfo("会员价一为数字，最多包含4位小数");
                    result = false;
                    return result;
                }
            }
            if (!BaseUtil.IsEmpty(txtVipPrice3.Text))
            {
                if (BaseUtil.VarToFloat(txtVipPrice3.Text) > 999999 || BaseUtil.VarToFloat(txtVipPrice3.Text) < 0)
                {
                    txtVipPrice3.Focus();
                    MessageHelper.ShowInfo("会员价二范围：0到999999");
                    result = false;
                    return result;
                }
                System.Text.RegularExpressions.Regex regex8 = new System.Text.RegularExpressions.Regex("^[0-9]+(.[0-9]{1,4})?$");
                if (!regex8.IsMatch(BaseUtil.VarToStr(txtVipPrice3.Text)))
                {
                    txtVipPrice3.Focus();
                    MessageHelper.ShowInfo("会员价二为数字，最多包含4位小数");
                    result = false;
                    return result;
                }
            }
            if (!BaseUtil.IsEmpty(txtVipPrice4.Text))
            {
                if (BaseUtil.VarToFloat(txtVipPrice4.Text) > 999999 || BaseUtil.VarToFloat(txtVipPrice4.Text) < 0)
                {
                    txtVipPrice4.Focus();
                    MessageHelper.ShowInfo("会员价三范围：0到999999");
                    result = false;
                    return result;
                }
                System.Text.RegularExpressions.Regex regex9 = new System.Text.RegularExpressions.Regex("^[0-9]+(.[0-9]{1,4})?$");
                if (!regex9.IsMatch(BaseUtil.VarToStr(txtVipPrice4.Text)))
                {
                    txtVipPrice4.Focus();
                    MessageHelper.ShowInfo("会员价三为数字，最多包含4位小数");
                    result = false;
                    return result;
                }
            }
            if (!BaseUtil.IsEmpty(txtVipPrice5.Text))
            {
                if (BaseUtil.VarToFloat(txtVipPrice5.Text) > 999999 || BaseUtil.VarToFloat(txtVipPrice5.Text) < 0)
                {
                    txtVipPrice5.Focus();
                    MessageHelper.ShowInfo("会员价四范围：0到999999");
                    result = false;
                    return result;
                }
                System.Text.RegularExpressions.Regex regex10 = new System.Text.RegularExpressions.Regex("^[0-9]+(.[0-9]{1,4})?$");
                if (!regex10.IsMatch(BaseUtil.VarToStr(txtVipPrice5.Text)))
                {
                    txtVipPrice5.Focus();
                    MessageHelper.ShowInfo("会员价四为数字，最多包含4位小数");
                    result = false;
                    return result;
                }
            }
            // The minimum sale price is bounded only on its own. No rule here compares it with the
            // retail price or the other prices.
            if (!BaseUtil.IsEmpty(txtMinRetailPrice.Text))
            {
                if (BaseUtil.VarToFloat(txtMinRetailPrice.Text) > 999999 || BaseUtil.VarToFloat(txtMinRetailPrice.Text) < 0)
                {
                    txtMinRetailPrice.Focus();
                    MessageHelper.ShowInfo("最低售价范围：0到999999");
                    result = false;
                    return result;
                }
                System.Text.RegularExpressions.Regex regex11 = new System.Text.RegularExpressions.Regex("^[0-9]+(.[0-9]{1,4})?$");
                if (!regex11.IsMatch(BaseUtil.VarToStr(txtMinRetailPrice.Text)))
                {
                    txtMinRetailPrice.Focus();
                    MessageHelper.ShowInfo("最低售价为数字，最多包含4位小数");
                    result = false;
                    return result;
                }
            }
            // Tax rates are fractions between 0 and 1 with at most two decimals: "0.13" passes,
            // "13" fails the range, and "0.135" fails the pattern.
            if (!BaseUtil.IsEmpty(txtPurchaseTaxRate.Text))
            {
                if (BaseUtil.VarToFloat(txtPurchaseTaxRate.Text) > 1 || BaseUtil.VarToFloat(txtPurchaseTaxRate.Text) < 0)
                {
                    txtPurchaseTaxRate.Focus();
                    MessageHelper.ShowInfo("进项税率范围：0到1");
                    result = false;
                    return result;
                }
                System.Text.RegularExpressions.Regex regex12 = new System.Text.RegularExpressions.Regex("^[0-9]+(.[0-9]{1,2})?$");
                if (!regex12.IsMatch(BaseUtil.VarToStr(txtPurchaseTaxRate.Text)))
                {
                    txtPurchaseTaxRate.Focus();
                    MessageHelper.ShowInfo("进项税率为数字，最多包含2位小数");
                    result = false;
                    return result;
                }
            }
            // The sales tax rate follows the purchase tax rate rule exactly.
            if (!BaseUtil.IsEmpty(txtSalesTaxRate.Text))
            {
                if (BaseUtil.VarToFloat(txtSalesTaxRate.Text) > 1 || BaseUtil.VarToFloat(txtSalesTaxRate.Text) < 0)
                {
                    txtSalesTaxRate.Focus();
                    MessageHelper.ShowInfo("销项税率范围：0到1");
                    result = false;
                    return result;
                }
                System.Text.RegularExpressions.Regex regex13 = new System.Text.RegularExpressions.Regex("^[0-9]+(.[0-9]{1,2})?$");
                if (!regex13.IsMatch(BaseUtil.VarToStr(txtSalesTaxRate.Text)))
                {
                    txtSalesTaxRate.Focus();
                    MessageHelper.ShowInfo("销项税率为数字，最多包含2位小数");
                    result = false;
                    return result;
                }
            }
            // Shelf life may contain digits only, with no sign, decimal point or upper bound.
            // "365" passes, while "-3" and "1.5" are rejected.
            if (!BaseUtil.IsEmpty(txtShelfLife.Text))
            {
                System.Text.RegularExpressions.Regex regex14 = new System.Text.RegularExpressions.Regex("^[0-9]*$");
                if (!regex14.IsMatch(BaseUtil.VarToStr(txtShelfLife.Text)))
                {
                    txtShelfLife.Focus();
                    MessageHelper.ShowInfo("保质天数为正整数");
                    result = false;
                    return result;
                }
            }
            // The expiry-warning days use the same digits-only rule as shelf life. Nothing here
            // relates the two values to each other.
            if (!BaseUtil.IsEmpty(txtDisPreDays.Text))
            {
                System.Text.RegularExpressions.Regex regex15 = new System.Text.RegularExpressions.Regex("^[0-9]*$");
                if (!regex15.IsMatch(BaseUtil.VarToStr(txtDisPreDays.Text)))
                {
                    txtDisPreDays.Focus();
                    MessageHelper.ShowInfo("失效预警天数为正整数");
                    result = false;
                    return result;
                }
            }
            // The commission rate is a fraction from 0 to 1 with at most two decimals, checked
            // range first and then format.
            if (!BaseUtil.IsEmpty(txtAssistantCommissionRate.Text))
            {
                if (BaseUtil.VarToFloat(txtAssistantCommissionRate.Text) > 1 || BaseUtil.VarToFloat(txtAssistantCommissionRate.Text) < 0)
                {
                    txtAssistantCommissionRate.Focus();
                    MessageHelper.ShowInfo("营业员提成比例范围：0到1");
                    result = false;
                    return result;
                }
                System.Text.RegularExpressions.Regex regex16 = new System.Text.RegularExpressions.Regex("^[0-9]+(.[0-9]{1,2})?$");
                if (!regex16.IsMatch(BaseUtil.VarToStr(txtAssistantCommissionRate.Text)))
                {
                    txtAssistantCommissionRate.Focus();
                    MessageHelper.ShowInfo("营业员提成比例为数字，最多包含2位小数");
                    result = false;
                    return result;
                }
            }
            // The commission amount has only the two-decimal format check and no range, so a value
            // such as "99999999.99" passes.
            if (!BaseUtil.IsEmpty(txtAssistantCommissionAmt.Text))
            {
                System.Text.RegularExpressions.Regex regex17 = new System.Text.RegularExpressions.Regex("^[0-9]+(.[0-9]{1,2})?$");
                if (!regex17.IsMatch(BaseUtil.VarToStr(txtAssistantCommissionAmt.Text)))
                {
                    txtAssistantCommissionAmt.Focus();
                    MessageHelper.ShowInfo("营业员提成金额为数字，最多包含2位小数");
                    result = false;
                    return result;
                }
            }
            // The per-item score has the same format-only rule as the commission amount, with no
            // upper or lower bound beyond the pattern rejecting signs.
            if (!BaseUtil.IsEmpty(txtIntegralScore.Text))
            {
                System.Text.RegularExpressions.Regex regex18 = new System.Text.RegularExpressions.Regex("^[0-9]+(.[0-9]{1,2})?$");
                if (!regex18.IsMatch(BaseUtil.VarToStr(txtIntegralScore.Text)))
                {
                    txtIntegralScore.Focus();
                    MessageHelper.ShowInfo("一件商品积多少分为数字，最多包含2位小数");
                    result = false;
                    return result;
                }
            }
            // The return or exchange days use the same digits-only pattern as shelf life.
            if (!BaseUtil.IsEmpty(txtPOSSwapDays.Text))
            {
                System.Text.RegularExpressions.Regex regex19 = new System.Text.RegularExpressions.Regex("^[0-9]*$");
                if (!regex19.IsMatch(BaseUtil.VarToStr(txtPOSSwapDays.Text)))
                {
                    txtPOSSwapDays.Focus();
                    MessageHelper.ShowInfo("退换货天数为正整数");
                    result = false;
                    return result;
                }
            }

            // This point is reached only when every check above passed, so result still holds its
            // initial true.
            return result;
        }
        #endregion

        #region 绑定实体
        /// <summary>
        /// Builds a new entity on every call from the current control values and page fields;
        /// nothing on the page is modified. Text boxes become strings or numbers, lookups are
        /// decoded, and check boxes become "1" or "0" strings.
        /// </summary>
        private NewItemApplyEntity GetEntity()
        {
            NewItemApplyEntity nya = new NewItemApplyEntity();

            // flowId and isNewEntity are page fields set elsewhere in the partial class and are
            // copied across unchanged.
            nya.FlowId = flowId;

            nya.IsNewEntity = isNewEntity;

            // The item code, barcode, name, mnemonic code, short name, size and place of origin
            // are stored as converted, without the Trim applied to most other fields.
            nya.Id = BaseUtil.VarToStr(txtItemId.Text);
            nya.Barcode = BaseUtil.VarToStr(txtBarcode.Text);
            // The pick-up type comes from the combo box's SelectedValue rather than its displayed
            // text, converted with VarToStr and trimmed.
            nya.PickUpType = BaseUtil.VarToStr(cbPickUpType.SelectedValue).Trim();
            nya.Name = BaseUtil.VarToStr(txtItemName.Text);
            nya.MnemonicCode = BaseUtil.VarToStr(txtMnemonicCode.Text);
            nya.SubName = BaseUtil.VarToStr(txtSubName.Text);
            nya.Size = BaseUtil.VarToStr(txtSize.Text);
            nya.ProductPlace = BaseUtil.VarToStr(txtProductPlace.Text);
            // Lookup boxes pass through DecodeKeyAsStr and then Trim. This is the same decoding
            // that validation uses when it compares the sell way with "B".
            nya.UnitId = BaseUtil.DecodeKeyAsStr(txtUnitId.Text).Trim();
            nya.ItemClsId = BaseUtil.DecodeKeyAsStr(txtItemClsId.Text).Trim();
            nya.ItemBrandId = BaseUtil.DecodeKeyAsStr(txtItemBrandId.Text).Trim();
            // The supplier and sell way become string.Empty when their boxes are empty, so
            // DecodeKeyAsStr is called only on non-empty text.
            nya.SupplierId = !BaseUtil.IsEmpty(txtSupplierId.Text) ? BaseUtil.DecodeKeyAsStr(txtSupplierId.Text).Trim() : string.Empty;
            nya.SellWay = !BaseUtil.IsEmpty(txtSellWay.Text) ? BaseUtil.DecodeKeyAsStr(txtSellWay.Text).Trim() : string.Empty;
            // The check boxes are stored as the strings "1" when checked and "0" otherwise, and
            // every flag below follows the same convention.
            nya.StockFlag = cbStockFlag.Checked ? "1" : "0";
            // PoolRate is explicitly 0 for an empty box. The price, rate and factor fields below
            // call VarToFloat on the trimmed text without such a guard, so an empty optional price
            // receives whatever VarToFloat yields for empty text.
            nya.PoolRate = (!BaseUtil.IsEmpty(txtPoolRate.Text)) ? BaseUtil.VarToFloat(txtPoolRate.Text.Trim()) : 0;
            nya.PurchaseUnit = BaseUtil.DecodeKeyAsStr(txtPurchaseUnit.Text).Trim();
            nya.SalesUnit = BaseUtil.DecodeKeyAsStr(txtSalesUnit.Text).Trim();
            nya.DeliveryUnit = BaseUtil.DecodeKeyAsStr(txtDeliveryUnit.Text).Trim();
            // The factors were required and bounded to 1 to 9999 by validation, so after a passing
            // check these conversions start from non-empty text.
            nya.PurchaseUnitFactor = BaseUtil.VarToFloat(txtPurchaseUnitFactor.Text.Trim());
            nya.SalesUnitFactor = BaseUtil.VarToFloat(txtSalesUnitFactor.Text.Trim());
            nya.DeliveryUnitFactor = BaseUtil.VarToFloat(txtDeliveryUnitFactor.Text.Trim());
            // The item status comes from a combo selection, handled like the pick-up type.
            nya.ItemStatus = BaseUtil.VarToStr(cbItemStatus.SelectedValue).Trim();
            nya.ThirdPartyID = BaseUtil.VarToStr(txtThirdPartyID.Text).Trim();
            nya.Memo = BaseUtil.VarToStr(txtMemo.Text).Trim();
            nya.DisplayObsoleteFlag = cbDisplayObsoleteFlag.Checked ? "1" : "0";
            nya.RetailSetPriceFlag = cbRetailSetPriceFlag.Checked ? "1" : "0";
            nya.ServesItemFlag = cbServesItemFlag.Checked ? "1" : "0";
            // The valuation flag is "0" when the first radio button is checked, "1" when the
            // second is, and "2" in every other case, including when neither of the two is
            // checked.
            nya.ValuationFlag = rbValuationFlag0.Checked ? "0" : (rbValuationFlag1.Checked ? "1" : "2");
            nya.GradeItemFlag = cbGradeItemFlag.Checked ? "1" : "0";
            // The retail price is the only one validated as strictly positive. The other prices
            // may legitimately convert to 0.
            nya.PurchasePrice = BaseUtil.VarToFloat(txtPurchasePrice.Text.Trim());
            nya.RetailPrice = BaseUtil.VarToFloat(txtRetailPrice.Text.Trim());
            nya.SalesPrice = BaseUtil.VarToFloat(txtSalesPrice.Text.Trim());
            nya.DeliveryPrice = BaseUtil.VarToFloat(txtDeliveryPrice.Text.Trim());
            nya.VipPrice = BaseUtil.VarToFloat(txtVipPrice.Text.Trim());
            nya.VipPrice2 = BaseUtil.VarToFloat(txtVipPrice2.Text.Trim());
            nya.VipPrice3 = BaseUtil.VarToFloat(txtVipPrice3.Text.Trim());
            nya.VipPrice4 = BaseUtil.VarToFloat(txtVipPrice4.Text.Trim());
            nya.VipPrice5 = BaseUtil.VarToFloat(txtVipPrice5.Text.Trim());
            nya.MinRetailPrice = BaseUtil.VarToFloat(txtMinRetailPrice.Text.Trim());
            nya.PurchaseTaxRate = BaseUtil.VarToFloat(txtPurchaseTaxRate.Text.Trim());
            nya.SalesTaxRate = BaseUtil.VarToFloat(txtSalesTaxRate.Text.Trim());
            // ShelfLife and DisPreDays pass an explicit default of 0 to VarToInt, while
            // POSSwapDays further down uses the overload without that argument.
            nya.ShelfLife = BaseUtil.VarToInt(txtShelfLife.Text.Trim(), 0);
            nya.DisPreDays = BaseUtil.VarToInt(txtDisPreDays.Text.Trim(), 0);
            nya.IntegralFlag = cbIntegralFlag.Checked ? "1" : "0";
            nya.POSPresentFlag = cbPOSPresentFlag.Checked ? "1" : "0";
            nya.POSDiscountFlag = cbPOSDiscountFlag.Checked ? "1" : "0";
            nya.POSBargainingFlag = cbPOSBargainingFlag.Checked ? "1" : "0";
            nya.POSSwapFlag = cbPOSSwapFlag.Checked ? "1" : "0";
            // The commission flag is read from a combo's SelectedValue, while the rate and amount
            // beside it come from text boxes.
            nya.AssistantCommissionFlag = BaseUtil.VarToStr(cbAssistantCommissionFlag.SelectedValue).Trim();
            nya.AssistantCommissionRate = BaseUtil.VarToFloat(txtAssistantCommissionRate.Text.Trim());
            nya.AssistantCommissionAmt = BaseUtil.VarToFloat(txtAssistantCommissionAmt.Text.Trim());
            nya.IntegralScore = BaseUtil.VarToFloat(txtIntegralScore.Text.Trim());
            nya.POSSwapDays = BaseUtil.VarToInt(txtPOSSwapDays.Text.Trim());
            // BranchPriceAdjustFlag is always set to "1" and is not read from any control on the
            // form.
            nya.BranchPriceAdjustFlag = "1";
            // OperId records the current user's userId, taken from User at the moment the entity
            // is built.
            nya.OperId = User.userId;

            // The caller receives a fresh instance each time, so repeated calls do not share or
            // overwrite an earlier entity.
            return nya;
        }
        #endregion
    }
}
