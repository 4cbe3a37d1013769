/*
 * Reads and writes one bill across its header (ScBackFactory), goods lines (ScBackFactoryGoods),
 * colour and size lines (ScBackFactoryDetail) and labels (ScBackFactoryLabel). SelectByID returns
 * a DataSet whose table names are the ones Save reads back. Save replaces all child rows inside
 * one DbHelper transaction. Post and JiZhang set the header flags that Generic.IsPosted tests, and
 * DeleteByID removes the children before the header.
 */
using System;
using System.Data;
using System.Linq;

namespace Torvoza.Fgs.Agent
{
    /// <summary>
    /// 维修退厂单数据访问
    /// </summary>
    public static class ScBackfactory
    {
        /// <summary>
        /// Ten size columns S1 to S10, the same set Save writes through Enumerable.Range(1, 10).
        /// </summary>
        const string SizeFields = "d.S1, d.S2, d.S3, d.S4, d.S5, d.S6, d.S7, d.S8, d.S9, d.S10";

        /// <summary>
        /// 按单号取单据(主表、货品明细、尺码明细)
        /// </summary>
        public static DataSet SelectByID(string id)
        {
            DataSet ds = new DataSet();
            ds.Tables.Add(Named(DbHelper.Query("SELECT m.BackID, m.Back_Date, m.Manual_ID, m.Supply_No, s.Supply_Abv, s.Supply_Name, m.Remark, "
                + "m.Posted, m.Operator, m.Operate_Date, m.Modifier, m.Modify_Date, m.JiZhang, m.JzOperator, m.Jz_Date, m.PrintCount "
                + "FROM ScBackFactory m LEFT JOIN Supplier s ON s.Supply_No = m.Supply_No WHERE m.BackID = @p0", id), "ScBackFactory"));
            ds.Tables.Add(Named(DbHelper.Query("SELECT g.BackGoodsID, g.BackID, g.Goods_No, d.Goods_Name, g.DpPrice, g.Quantity, g.UnitPrice, "
                + "g.RepairDays, g.Item, g.`Explain`, d.Size_Class FROM ScBackFactoryGoods g LEFT JOIN Goods d ON d.Goods_No = g.Goods_No "
                + "WHERE g.BackID = @p0 ORDER BY g.SortNo", id), "ScBackFactoryGoods"));
            // Details carry no BackID of their own, so they are reached through their goods line.
            ds.Tables.Add(Named(DbHelper.Query("SELECT d.AutoID, d.BackGoodsID, d.ColorID, c.Color, d.`Long`, d.Quantity, " + SizeFields
                + " FROM ScBackFactoryDetail d JOIN ScBackFactoryGoods g ON g.BackGoodsID = d.BackGoodsID "
                + "LEFT JOIN Color c ON c.ColorID = d.ColorID WHERE g.BackID = @p0 ORDER BY d.AutoID", id), "ScBackFactoryDetail"));
            return ds;
        }

        static DataTable Named(DataTable dt, string name)
        {
            dt.TableName = name;
            return dt;
        }

        /// <summary>
        /// 保存单据, 新单取新单号; 返回单号
        /// </summary>
        public static string Save(DataSet ds, bool isModify, string billId, string userId)
        {
            // The header must be row 0 of ScBackFactory. billId must be non-null even for a new
            // bill, since it is trimmed first.
            DataRow main = ds.Tables["ScBackFactory"].Rows[0];
            string id = billId.Trim();
            DbHelper.Transaction(exec =>
            {
                if (!isModify)
                {
                    // New numbers are SB, today's yyyyMMdd and a four-digit sequence one above
                    // today's highest suffix: with 0007 the highest the next is 0008, with none it
                    // is 0001. It runs in the same transaction as the insert.
                    id = (string)exec("SELECT CONCAT('SB', DATE_FORMAT(NOW(), '%Y%m%d'), LPAD(IFNULL(MAX(RIGHT(BackID, 4)), 0) + 1, 4, '0')) "
                        + "FROM ScBackFactory WHERE BackID LIKE CONCAT('SB', DATE_FORMAT(NOW(), '%Y%m%d'), '%')", new object[0]);
                    exec("INSERT INTO ScBackFactory (BackID, Operator, Operate_Date) VALUES (@p0, @p1, NOW())", new object[] { id, userId });
                }
                // Runs for new and existing bills alike, so the header columns always come from
                // the DataSet row; Operator and Operate_Date are set only on insert.
                exec("UPDATE ScBackFactory SET Back_Date = @p1, Manual_ID = @p2, Supply_No = @p3, Remark = @p4, Modifier = @p5, "
                    + "Modify_Date = @p6, JzOperator = @p7, Jz_Date = @p8 WHERE BackID = @p0",
                    new[] { id, main["Back_Date"], main["Manual_ID"], main["Supply_No"], main["Remark"], main["Modifier"],
                        main["Modify_Date"], main["JzOperator"], main["Jz_Date"] });
                // Details go first: once their goods lines are deleted, this join can no longer
                // find them.
                exec("DELETE d FROM ScBackFactoryDetail d JOIN ScBackFactoryGoods g ON g.BackGoodsID = d.BackGoodsID WHERE g.BackID = @p0", new object[] { id });
                exec("DELETE FROM ScBackFactoryGoods WHERE BackID = @p0", new object[] { id });
                // SortNo counts from 0 in row order, which ORDER BY g.SortNo in SelectByID
                // restores.
                int sort = 0;
                foreach (DataRow g in ds.Tables["ScBackFactoryGoods"].Rows)
                {
                    exec("INSERT INTO ScBackFactoryGoods (BackGoodsID, BackID, Goods_No, DpPrice, Quantity, UnitPrice, RepairDays, Item, `Explain`, SortNo) "
                        + "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9)",
                        new[] { g["BackGoodsID"], id, g["Goods_No"], g["DpPrice"], g["Quantity"], g["UnitPrice"], g["RepairDays"], g["Item"], g["Explain"], sort++ });
                    // Only details whose BackGoodsID matches a goods row in the DataSet are
                    // written.
                    foreach (DataRow d in ds.Tables["ScBackFactoryDetail"].Select("BackGoodsID = '" + g["BackGoodsID"] + "'"))
                    {
                        exec("INSERT INTO ScBackFactoryDetail (BackGoodsID, ColorID, `Long`, Quantity, S1, S2, S3, S4, S5, S6, S7, S8, S9, S10) "
                            + "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13)",
                            new[] { d["BackGoodsID"], d["ColorID"], d["Long"], d["Quantity"] }
                                .Concat(Enumerable.Range(1, 10).Select(i => d["S" + i])).ToArray());
                    }
                }
                // Labels are rewritten only when the DataSet has a GoodsLabel table; otherwise the
                // saved labels stay.
                if (ds.Tables.Contains("GoodsLabel"))
                {
                    exec("DELETE FROM ScBackFactoryLabel WHERE BackID = @p0", new object[] { id });
                    foreach (DataRow l in ds.Tables["GoodsLabel"].Rows)
                    {
                        exec("INSERT INTO ScBackFactoryLabel (BackID, Barcode, Quantity) VALUES (@p0, @p1, @p2)", new[] { id, l["Barcode"], l["Quantity"] });
                    }
                }
            });
            // id is assigned inside the callback, so for a new bill this is the generated number.
            return id;
        }

        /// <summary>
        /// 审核
        /// </summary>
        public static void Post(string id, string userId)
        {
            // Throws when the update reports no row for the trimmed id.
            if (DbHelper.Execute("UPDATE ScBackFactory SET Posted = 1 WHERE BackID = @p0", id.Trim()) == 0)
            {
                throw new Exception("单据不存在: " + id);
            }
        }

        public static void DeleteByID(string id, string userId)
        {
            DbHelper.Transaction(exec =>
            {
                // Children go first, since details are found through goods, then labels, then the
                // header, all in one transaction.
                exec("DELETE d FROM ScBackFactoryDetail d JOIN ScBackFactoryGoods g ON g.BackGoodsID = d.BackGoodsID WHERE g.BackID = @p0", new object[] { id });
                exec("DELETE FROM ScBackFactoryGoods WHERE BackID = @p0", new object[] { id });
                exec("DELETE FROM ScBackFactoryLabel WHERE BackID = @p0", new object[] { id });
                exec("DELETE FROM ScBackFactory WHERE BackID = @p0", new object[] { id });
            });
        }

        /// <summary>
        /// 记账
        /// </summary>
        public static void JiZhang(string id, string userId)
        {
            DbHelper.Execute("UPDATE ScBackFactory SET JiZhang = 1, JzOperator = @p1, Jz_Date = NOW() WHERE BackID = @p0", id.Trim(), userId);
        }

        /// <summary>
        /// 打印数据: 单据连同供应商名称
        /// </summary>
        public static DataSet GetPrintDataByID(string id)
        {
            // SelectByID already joins supplier names into the header, so the print set is the
            // same DataSet.
            return SelectByID(id);
        }

        /// <summary>
        /// 单据的货品标签及其数量
        /// </summary>
        public static DataSet SelectGoodsLabelDataByID(string id)
        {
            DataSet ds = new DataSet();
            // Swaps the constant quantity for the bill's stored label quantity and appends the
            // join after the trailing space of LabelSql.
            ds.Tables.Add(DbHelper.Query(Generic.LabelSql.Replace("1 AS Quantity", "b.Quantity") + "JOIN ScBackFactoryLabel b ON b.Barcode = l.Barcode WHERE b.BackID = @p0 ORDER BY l.Barcode", id));
            return ds;
        }
    }

    public static class Generic
    {
        /// <summary>
        /// 标签及其货品、颜色、尺码
        /// </summary>
        internal const string LabelSql = "SELECT l.Barcode, l.Goods_No, g.Goods_Name, g.Size_Class, g.Supply_No, g.DpPrice, l.ColorID, c.Color, l.`Long`, "
            + "l.SizeNo, z.Size, l.Status, 1 AS Quantity FROM GoodsLabel l JOIN Goods g ON g.Goods_No = l.Goods_No "
            + "LEFT JOIN Color c ON c.ColorID = l.ColorID LEFT JOIN SizeClass z ON z.Size_Class = g.Size_Class AND z.SizeNo = l.SizeNo ";

        public static bool IsPosted(string table, string idField, string id)
        {
            // table and idField are spliced into the text; only id is a parameter. Either flag set
            // gives true (Posted 0, JiZhang 1 gives true), and no row gives null and so false.
            return Convert.ToBoolean(DbHelper.Scalar("SELECT Posted OR JiZhang FROM " + table + " WHERE " + idField + " = @p0", id) ?? false);
        }
    }

    public static class Price
    {
        /// <summary>
        /// 货品零售价(吊牌价)
        /// </summary>
        public static DataTable GetPriceByRetail(string goodsNo, string customerId, string supplyNo, string priceType, string fields)
        {
            // fields is spliced in as the column list; the table is empty when no goods row
            // matches.
            return DbHelper.Query("SELECT " + fields + " FROM Goods WHERE Goods_No = @p0", goodsNo);
        }
    }

    public static class Plan
    {
        public static DataTable SelectPlanByGoodsNo(string goodsNo)
        {
            return DbHelper.Query("SELECT Goods_No, MachiningPrice, MaterialPrice FROM GoodsPlan WHERE Goods_No = @p0", goodsNo);
        }
    }
}
