/// <summary>
/// Persists a game through PreviewLabs.PlayerPrefs. SaveSetting and GetSetting handle options under
/// fixed keys, while Save and Load mirror each other over a numbered slot. Each slot key is a base
/// name followed by the slot number, list entries add "-" and the index, and each list also stores
/// its length; for example, the third hunt entry in slot 2 is "huntdone2-2". Load must read the
/// same keys that Save writes. It expects the player's arrays and subevent list to be sized
/// already, and it appends to several lists instead of replacing them.
/// </summary>
public static class savedata
{
    /// <summary>
    /// Static fields keep their values for the whole run, across scene loads, but this class does
    /// not store them.
    /// </summary>
    public static int nowsaveslot;
    public static bool lasttimeload = false;

    public static void SaveSetting(GameSetting gs)
    {
        // temleft is a static copy of the left-hand choice, set both on save and on read so it
        // always matches the stored value.
        GameSetting.temleft = gs.lefthand;

        PreviewLabs.PlayerPrefs.SetFloat("sensi", gs.sensi);
        // The lock-on flag is stored under the key bgmmute; GetSetting reads the same key, so the
        // two must change together.
        PreviewLabs.PlayerPrefs.SetBool("bgmmute", gs.lockondisable);
        PreviewLabs.PlayerPrefs.SetBool("lefthand", gs.lefthand);
        PreviewLabs.PlayerPrefs.SetInt("quality", gs.quality);
        PreviewLabs.PlayerPrefs.Flush();
    }
    public static void GetSetting(GameSetting gs)
    {
        // The second arguments apply when a key is absent, so a fresh install starts at
        // sensitivity 1.2, quality 2 and both flags off.
        gs.sensi = PreviewLabs.PlayerPrefs.GetFloat("sensi", 1.2f);
        gs.lockondisable = PreviewLabs.PlayerPrefs.GetBool("bgmmute", false);
        gs.lefthand = PreviewLabs.PlayerPrefs.GetBool("lefthand", false);
        gs.quality = PreviewLabs.PlayerPrefs.GetInt("quality", 2);

        GameSetting.temleft = gs.lefthand;
    }

    /// <summary>
    /// Writes the whole slot and flushes once at the end. Keys from an earlier save that this call
    /// does not overwrite, such as list entries past a shorter count, stay in storage, but Load
    /// ignores them because it reads only up to each saved count.
    /// </summary>
    public static void Save(int saveslot, player pl, chara c)
    {
        // Quest details are written only during a quest; Load checks the same nowquestf flag
        // before reading them, so any stale details are skipped.
        if (pl.nowquestf)
        {
            PreviewLabs.PlayerPrefs.SetInt("q_enemylv" + saveslot.ToString(), pl.qstdata.enemylv);
            PreviewLabs.PlayerPrefs.SetString("q_explane" + saveslot.ToString(), pl.qstdata.explane);
            PreviewLabs.PlayerPrefs.SetString("q_hostname" + saveslot.ToString(), pl.qstdata.hostname);
            PreviewLabs.PlayerPrefs.SetInt("q_kind" + saveslot.ToString(), pl.qstdata.kind);
            PreviewLabs.PlayerPrefs.SetString("q_qstname" + saveslot.ToString(), pl.qstdata.questname);
            PreviewLabs.PlayerPrefs.SetString("q_regname" + saveslot.ToString(), pl.qstdata.regionname);
            PreviewLabs.PlayerPrefs.SetInt("q_reward" + saveslot.ToString(), pl.qstdata.reward);
            PreviewLabs.PlayerPrefs.SetString("q_targetname" + saveslot.ToString(), pl.qstdata.targetname);
            PreviewLabs.PlayerPrefs.SetInt("q_targetnum" + saveslot.ToString(), pl.qstdata.targetnum);
        }
        PreviewLabs.PlayerPrefs.SetInt("nowquindex" + saveslot.ToString(), pl.questindex);
        PreviewLabs.PlayerPrefs.SetInt("nowquestkind" + saveslot.ToString(), pl.qstkind);
        PreviewLabs.PlayerPrefs.SetInt("huntnum" + saveslot.ToString(), pl.huntsubdoneindex.Count);
        for (int i = 0; i < pl.huntsubdoneindex.Count; i++)
        {
            PreviewLabs.PlayerPrefs.SetInt("huntdone" + saveslot.ToString() + "-" + i.ToString(), pl.huntsubdoneindex[i]);
        }
        PreviewLabs.PlayerPrefs.SetInt("defnum" + saveslot.ToString(), pl.defsubdoneindex.Count);
        for (int i = 0; i < pl.defsubdoneindex.Count; i++)
        {
            PreviewLabs.PlayerPrefs.SetInt("defdone" + saveslot.ToString() + "-" + i.ToString(), pl.defsubdoneindex[i]);
        }
        PreviewLabs.PlayerPrefs.SetInt("collnum" + saveslot.ToString(), pl.collsubdoneindex.Count);
        for (int i = 0; i < pl.collsubdoneindex.Count; i++)
        {
            PreviewLabs.PlayerPrefs.SetInt("colldone" + saveslot.ToString() + "-" + i.ToString(), pl.collsubdoneindex[i]);
        }
        PreviewLabs.PlayerPrefs.SetBool("targetareaf" + saveslot.ToString(), pl.targetareaf);
        // targetgoal is kept only when targetareaf is true, matching the guarded read in Load.
        if (pl.targetareaf)
        {
            PreviewLabs.PlayerPrefs.SetInt("targetgoal" + saveslot.ToString(), pl.lastsearchgoal);
        }
        PreviewLabs.PlayerPrefs.SetBool("lastFT" + saveslot.ToString(), pl.lastFT);

        PreviewLabs.PlayerPrefs.SetInt("v_areacount" + saveslot.ToString(), pl.visitedarea.Count);
        for (int i = 0; i < pl.visitedarea.Count; i++)
        {
            PreviewLabs.PlayerPrefs.SetInt("v_area" + saveslot.ToString() + "-" + i.ToString(), pl.visitedarea[i]);
        }

        PreviewLabs.PlayerPrefs.SetBool("nowfailedf" + saveslot.ToString(), pl.lastquestfailed);
        PreviewLabs.PlayerPrefs.SetBool("nowquestf" + saveslot.ToString(), pl.nowquestf);


        // Marks the slot as written.
        PreviewLabs.PlayerPrefs.SetBool("exist" + saveslot.ToString(), true);
        PreviewLabs.PlayerPrefs.SetFloat("playtime" + saveslot.ToString(), pl.allplaytime);

        // mainprogress is stored under progress, the key that SetProgress and GetProgress share.
        PreviewLabs.PlayerPrefs.SetInt("progress" + saveslot.ToString(), pl.mainprogress);

        PreviewLabs.PlayerPrefs.SetInt("subnum" + saveslot.ToString(), pl.subevent.Count);
        for (int i = 0; i < pl.subevent.Count; i++)
        {
            PreviewLabs.PlayerPrefs.SetBool("sub" + saveslot.ToString() + "-" + i.ToString(), pl.subevent[i]);
        }

        PreviewLabs.PlayerPrefs.SetString("title" + saveslot.ToString(), pl.title);
        // The level comes from the chara argument, not from the player, and Load writes it back to
        // chara.lv.
        PreviewLabs.PlayerPrefs.SetInt("level" + saveslot.ToString(), c.lv);

        //保持してるマグ、それぞれの
        for (int i = 0; i < 4; i++)
        {
            // ownedmag uses only indexes 0 to 2, while equipcardindex and shortcutmagic use 0 to
            // 3, so those arrays need at least three and four entries.
            if (i != 3)
            {
                PreviewLabs.PlayerPrefs.SetInt("ownedmag" + saveslot.ToString() + "-" + i.ToString(), pl.ownedmag[i]);
            }
            PreviewLabs.PlayerPrefs.SetInt("equipcardindex" + saveslot.ToString() + "-" + i.ToString(), pl.equipcardindex[i]);
            PreviewLabs.PlayerPrefs.SetInt("magicshort" + saveslot.ToString() + "-" + i.ToString(), pl.shortcutmagic[i]);
        }

        PreviewLabs.PlayerPrefs.SetInt("cardnum" + saveslot.ToString(), pl.cardnum);
        // The bound is cardnum, not ownedcard.Count, so ownedcard must hold at least cardnum
        // entries.
        for (int i = 0; i < pl.cardnum; i++)
        {
            PreviewLabs.PlayerPrefs.SetInt("ownedcard" + saveslot.ToString() + "-" + i.ToString(), pl.ownedcard[i]);
        }

        //アイテム
        PreviewLabs.PlayerPrefs.SetInt("allitemnum" + saveslot.ToString(), pl.item.Count);
        for (int i = 0; i < pl.item.Count; i++)
        {
            // Each item takes three keys, its data index, sort key and quantity, all under the
            // same index suffix.
            PreviewLabs.PlayerPrefs.SetInt("itemindex" + saveslot.ToString() + "-" + i.ToString(), pl.item[i].dataindex);
            PreviewLabs.PlayerPrefs.SetInt("itemkind" + saveslot.ToString() + "-" + i.ToString(), pl.item[i].sortkey);
            PreviewLabs.PlayerPrefs.SetInt("eachitemnum" + saveslot.ToString() + "-" + i.ToString(), pl.item[i].num);
        }
        //武器
        PreviewLabs.PlayerPrefs.SetInt("allweaponnum" + saveslot.ToString(), pl.weapon.Count);
        for (int i = 0; i < pl.weapon.Count; i++)
        {
            // Weapons reuse the item record: num is stored as weaponmag, alongside the four
            // upgrade levels.
            PreviewLabs.PlayerPrefs.SetInt("weaponindex" + saveslot.ToString() + "-" + i.ToString(), pl.weapon[i].dataindex);
            PreviewLabs.PlayerPrefs.SetInt("weaponmag" + saveslot.ToString() + "-" + i.ToString(), pl.weapon[i].num);
            PreviewLabs.PlayerPrefs.SetInt("weaponlv_fire" + saveslot.ToString() + "-" + i.ToString(), pl.weapon[i].lv_fire);
            PreviewLabs.PlayerPrefs.SetInt("weaponlv_mag" + saveslot.ToString() + "-" + i.ToString(), pl.weapon[i].lv_mag);
            PreviewLabs.PlayerPrefs.SetInt("weaponlv_reload" + saveslot.ToString() + "-" + i.ToString(), pl.weapon[i].lv_reload);
            PreviewLabs.PlayerPrefs.SetInt("weaponlv_speed" + saveslot.ToString() + "-" + i.ToString(), pl.weapon[i].lv_speed);
        }

        //ユニーク
        PreviewLabs.PlayerPrefs.SetInt("cardnum" + saveslot.ToString(), pl.cardnum);

        PreviewLabs.PlayerPrefs.SetInt("subequip" + saveslot.ToString(), pl.subequip);
        PreviewLabs.PlayerPrefs.SetInt("nowequip" + saveslot.ToString(), pl.nowequip);

        PreviewLabs.PlayerPrefs.SetInt("exp" + saveslot.ToString(), pl.exp);
        PreviewLabs.PlayerPrefs.SetInt("maxexp" + saveslot.ToString(), pl.maxexp);

        PreviewLabs.PlayerPrefs.SetInt("money" + saveslot.ToString(), pl.money);

        PreviewLabs.PlayerPrefs.Flush();
    }

    /// <summary>
    /// Overwrites only a slot's progress key and flushes, so a later Load of that slot gets this
    /// value as mainprogress.
    /// </summary>
    public static void SetProgress(int saveslot, int progress)
    {
        PreviewLabs.PlayerPrefs.SetInt("progress" + saveslot.ToString(), progress);
        PreviewLabs.PlayerPrefs.Flush();
    }
    /// <summary>
    /// Reads just the progress key, the same one Save writes from mainprogress, without loading
    /// anything else.
    /// </summary>
    public static int GetProgress(int saveslot)
    {
        return PreviewLabs.PlayerPrefs.GetInt("progress" + saveslot.ToString());
    }

    public static void Load(int saveslot, player pl, chara c)
    {
        // nowquestf is read first because it decides whether there is a quest block to read.
        pl.nowquestf = PreviewLabs.PlayerPrefs.GetBool("nowquestf" + saveslot.ToString());
        if (pl.nowquestf)
        {
            // A fresh QDATAHUNT replaces any quest the player held before loading.
            pl.qstdata = new QDATAHUNT();

            pl.qstdata.enemylv = PreviewLabs.PlayerPrefs.GetInt("q_enemylv" + saveslot.ToString());
            pl.qstdata.explane = PreviewLabs.PlayerPrefs.GetString("q_explane" + saveslot.ToString());
            pl.qstdata.hostname = PreviewLabs.PlayerPrefs.GetString("q_hostname" + saveslot.ToString());
            // kind and qstkind are narrowed to short here; in C#'s default unchecked context,
            // values outside the short range wrap.
            pl.qstdata.kind = (short)PreviewLabs.PlayerPrefs.GetInt("q_kind" + saveslot.ToString());
            pl.qstdata.questname = PreviewLabs.PlayerPrefs.GetString("q_qstname" + saveslot.ToString());
            pl.qstdata.regionname = PreviewLabs.PlayerPrefs.GetString("q_regname" + saveslot.ToString());
            pl.qstdata.reward = PreviewLabs.PlayerPrefs.GetInt("q_reward" + saveslot.ToString());
            pl.qstdata.targetname = PreviewLabs.PlayerPrefs.GetString("q_targetname" + saveslot.ToString());
            pl.qstdata.targetnum = PreviewLabs.PlayerPrefs.GetInt("q_targetnum" + saveslot.ToString());
        }
        pl.targetareaf = PreviewLabs.PlayerPrefs.GetBool("targetareaf" + saveslot.ToString());
        pl.lastFT = PreviewLabs.PlayerPrefs.GetBool("lastFT" + saveslot.ToString());
        if (pl.targetareaf)
        {
            pl.lastsearchgoal = PreviewLabs.PlayerPrefs.GetInt("targetgoal" + saveslot.ToString());
        }
        // visitedarea and the three subdone lists are appended to without clearing, so they should
        // be empty on entry; any entries already present are kept ahead of the loaded ones.
        int count = PreviewLabs.PlayerPrefs.GetInt("v_areacount" + saveslot.ToString());
        for (int i = 0; i < count; i++)
        {
            pl.visitedarea.Add(PreviewLabs.PlayerPrefs.GetInt("v_area" + saveslot.ToString() + "-" + i.ToString()));
        }
        pl.questindex = PreviewLabs.PlayerPrefs.GetInt("nowquindex" + saveslot.ToString());
        pl.qstkind = (short)PreviewLabs.PlayerPrefs.GetInt("nowquestkind" + saveslot.ToString());

        count = PreviewLabs.PlayerPrefs.GetInt("huntnum" + saveslot.ToString());
        for (int i = 0; i < count; i++)
        {
            pl.huntsubdoneindex.Add(PreviewLabs.PlayerPrefs.GetInt("huntdone" + saveslot.ToString() + "-" + i.ToString()));
        }
        count = PreviewLabs.PlayerPrefs.GetInt("defnum" + saveslot.ToString());
        for (int i = 0; i < count; i++)
        {
            pl.defsubdoneindex.Add(PreviewLabs.PlayerPrefs.GetInt("defdone" + saveslot.ToString() + "-" + i.ToString()));
        }
        count = PreviewLabs.PlayerPrefs.GetInt("collnum" + saveslot.ToString());
        for (int i = 0; i < count; i++)
        {
            pl.collsubdoneindex.Add(PreviewLabs.PlayerPrefs.GetInt("colldone" + saveslot.ToString() + "-" + i.ToString()));
        }

        pl.lastquestfailed = PreviewLabs.PlayerPrefs.GetBool("nowfailedf" + saveslot.ToString());

        pl.mainprogress = PreviewLabs.PlayerPrefs.GetInt("progress" + saveslot.ToString());
        pl.allplaytime = PreviewLabs.PlayerPrefs.GetFloat("playtime" + saveslot.ToString());

        count = PreviewLabs.PlayerPrefs.GetInt("subnum" + saveslot.ToString());
        for (int i = 0; i < count; i++)
        {
            // subevent is written by index rather than added to, so it must already have at least
            // the saved subnum entries.
            pl.subevent[i] = PreviewLabs.PlayerPrefs.GetBool("sub" + saveslot.ToString() + "-" + i.ToString());
        }

        pl.title = PreviewLabs.PlayerPrefs.GetString("title" + saveslot.ToString());
        c.lv = PreviewLabs.PlayerPrefs.GetInt("level" + saveslot.ToString());
        
        for (int i = 0; i < 4; i++)
        {
            if(i != 3)
            {
                pl.ownedmag[i] = PreviewLabs.PlayerPrefs.GetInt("ownedmag" + saveslot.ToString() + "-" + i.ToString());
            }
            pl.equipcardindex[i] = PreviewLabs.PlayerPrefs.GetInt("equipcardindex" + saveslot.ToString() + "-" + i.ToString());
            pl.shortcutmagic[i] = PreviewLabs.PlayerPrefs.GetInt("magicshort" + saveslot.ToString() + "-" + i.ToString());
        }

        pl.cardnum = PreviewLabs.PlayerPrefs.GetInt("cardnum" + saveslot.ToString());
        // ownedcard is appended to in the same way as visitedarea, with cardnum as the count.
        for (int i = 0; i < pl.cardnum; i++)
        {
            pl.ownedcard.Add(PreviewLabs.PlayerPrefs.GetInt("ownedcard" + saveslot.ToString() + "-" + i.ToString()));
        }

        //アイテム
        int itemnum = PreviewLabs.PlayerPrefs.GetInt("allitemnum" + saveslot.ToString());
        // Unlike the lists above, item and weapon are cleared first, so each Load replaces them
        // outright.
        pl.item.Clear();
        for (int i = 0; i < itemnum; i++)
        {            
            // Each entry is added before it is filled, so pl.item[i] refers to the record just
            // created.
            pl.item.Add(new miscowndata());
            pl.item[i].dataindex = PreviewLabs.PlayerPrefs.GetInt("itemindex" + saveslot.ToString() + "-" + i.ToString());
            pl.item[i].sortkey = PreviewLabs.PlayerPrefs.GetInt("itemkind" + saveslot.ToString() + "-" + i.ToString());
            pl.item[i].num = PreviewLabs.PlayerPrefs.GetInt("eachitemnum" + saveslot.ToString() + "-" + i.ToString());
        }
        //武器
        itemnum = PreviewLabs.PlayerPrefs.GetInt("allweaponnum" + saveslot.ToString());
        pl.weapon.Clear();
        for (int i = 0; i < itemnum; i++)
        {
            pl.weapon.Add(new miscowndata());
            pl.weapon[i].dataindex = PreviewLabs.PlayerPrefs.GetInt("weaponindex" + saveslot.ToString() + "-" + i.ToString());
            pl.weapon[i].num = PreviewLabs.PlayerPrefs.GetInt("weaponmag" + saveslot.ToString() + "-" + i.ToString());
            pl.weapon[i].lv_fire = PreviewLabs.PlayerPrefs.GetInt("weaponlv_fire" + saveslot.ToString() + "-" + i.ToString());
            pl.weapon[i].lv_mag = PreviewLabs.PlayerPrefs.GetInt("weaponlv_mag" + saveslot.ToString() + "-" + i.ToString());
            pl.weapon[i].lv_reload = PreviewLabs.PlayerPrefs.GetInt("weaponlv_reload" + saveslot.ToString() + "-" + i.ToString());
            pl.weapon[i].lv_speed = PreviewLabs.PlayerPrefs.GetInt("weaponlv_speed" + saveslot.ToString() + "-" + i.ToString());
        }

        //ユニーク
        pl.cardnum = PreviewLabs.PlayerPrefs.GetInt("cardnum" + saveslot.ToString());

        pl.subequip = PreviewLabs.PlayerPrefs.GetInt("subequip" + saveslot.ToString());
        pl.nowequip = PreviewLabs.PlayerPrefs.GetInt("nowequip" + saveslot.ToString());

        pl.exp = PreviewLabs.PlayerPrefs.GetInt("exp" + saveslot.ToString());
        pl.money = PreviewLabs.PlayerPrefs.GetInt("money" + saveslot.ToString());
    }
}
