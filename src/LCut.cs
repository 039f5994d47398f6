/*
 * Supplies random tips and cut image paths. A static constructor fills two tip lists of 43 entries
 * each and a list of three prefab paths. GetCutImage and GetCutTip pick an entry at random,
 * sharing one System.Random. GetCutTip uses the Chinese list only when LGame.CurrentLanguage is
 * exactly "CH"; any other value gets enTips, whose entries are in Portuguese.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Model.Logic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LCut
{
    /// <summary>
    /// Filled only by the static constructor; no member adds or removes entries later, so the count
    /// stays fixed.
    /// </summary>
    private static List<string> chTips;
    /// <summary>
    /// Despite its name, it holds the Portuguese tips used for every language other than "CH".
    /// </summary>
    private static List<string> enTips; 
    /// <summary>
    /// Resource paths, not loaded objects; GetCutImage returns the string, so loading the prefab is
    /// left to the caller.
    /// </summary>
    private static List<string> cutImages;
    /// <summary>
    /// Created once and shared by both getters, so successive calls draw from one sequence.
    /// </summary>
    private static System.Random Random;
    /// <summary>
    /// Runs once before LCut is first used, so all three lists are full before either getter reads
    /// them.
    /// </summary>
    static LCut()
    {
        chTips = new List<string>();
        enTips = new List<string>();
        cutImages = new List<string>();
        Random = new System.Random();
        // The two tip lists are indexed separately and need not match in length; a tip added to
        // only one list appears only for that language.
        chTips.Add("游戏中的势力据点提供了特定的地图传送阵使用");
        chTips.Add("在储存点提供了强化、商店、重置专精等功能");
        chTips.Add("使用Tab键可以直接打开地图");
        chTips.Add("强化等级达到1、4、7时会产生附加属性");
        chTips.Add("密码门的密码可以在相应的书籍中找到");
        chTips.Add("加罗加工厂的宝箱内藏有很多稀有的强化材料");
        chTips.Add("提升等级可以获得技能专精点");
        chTips.Add("存档点可以重置技能专精");
        chTips.Add("只有强化过的装备才能进行分解");
        chTips.Add("强化过的装备可通过分解获得强化材料");
        chTips.Add("坎达尔集市有NPC出售赤发木偶碎片");
        chTips.Add("凯文副官的身上藏有赤发木偶碎片");
        chTips.Add("通关任意难度后即可解锁挑战关卡");
        chTips.Add("不同外形的破坏门需要使用不同破坏等级的技能才能打碎");
        chTips.Add("绿色系专精主要依靠多个分身攻击敌人");
        chTips.Add("时光可以使角色在闪避时触发极限思维技能");
        chTips.Add("疾风可提高角色移动速度");
        chTips.Add("赤发木偶身上的傀儡师套件可大量提高幻象伤害");
        chTips.Add("完成成就后，可在成就界面领取相应的道具奖励");
        chTips.Add("圣剑塞浦路特可对10米范围内敌人造成麻痹效果并造成300%伤害");
        chTips.Add("应急喷气包可以使角色在空中使用闪避技能");
        chTips.Add("布莱斯肯山顶上的小木屋里藏着武器鬼斩");
        chTips.Add("布莱斯肯的爱丽丝的遗物未尽的爱情需要拿到密码书籍回忆的涂鸦才能获得");
        chTips.Add("万用药剂可解除晶体僵尸和狂暴生化人的毒气效果");
        chTips.Add("完成特定的主线任务后，即可使用地图传送功能");
        chTips.Add("灰膛线要塞内藏着赤发木偶碎片");
        chTips.Add("完成谷仓内竞技场的挑战可拿到武器——暴君");
        chTips.Add("坎达尔集市的荒野游侠身上藏着前往绝望沙漠大门的密码");
        chTips.Add("使用磁力遮蔽粉可使角色获得2秒无敌时间");
        chTips.Add("将笑脸机关上的图案转成附近木牌上的图案一致即可解锁");
        chTips.Add("地图界面中按U键即可直接传送回当前据点");
        chTips.Add("在角色和道具界面中，可将消耗物品放置到快捷栏中使用H按即可快速使用");
        chTips.Add("只有在棱镜姐妹合体时攻击才起效");
        chTips.Add("击败绝望沙漠的清道夫可获得靴子——聚能");
        chTips.Add("适时返回飞船坠落的地方可获得角色时装");
        chTips.Add("分解强化装备时，只会拆解出强化使用的材料不会导致装备消失");
        chTips.Add("沙漠矿脉和坎达尔集市内藏有很多矿工的笔记");
        chTips.Add("商店内出售的道具跟随地图变化，越靠后的地图出售的道具越高级");
        chTips.Add("加罗加工厂藏着开启爱丽丝的宝藏的密码");
        chTips.Add("矿工笔记上记录着沙漠矿脉的灰膛线公司驻地密码");
        chTips.Add("封印之祭上记录着地铁站的地底下方密室的密码");
        chTips.Add("凯文的档案上记录着布莱斯肯山顶小木屋的密码");
        chTips.Add("晶石能源可靠性分析上记录着灰膛线要塞研究室的密码");

        // Picked for every language value except "CH", including an empty or unknown one.
        enTips.Add("Existem portais de teletransporte nas fortalezas.");
        enTips.Add("Você pode comprar, atualizar equipamentos ou redefinir sua maestria nos pontos de verificação.");
        enTips.Add("Pressione Tab para abrir o Mapa.");
        enTips.Add("Os equipamentos obterão propriedades extras quando atingirem o nível 1, 4 ou 7.");
        enTips.Add("Você pode encontrar senhas em livros.");
        enTips.Add("Existem muitos materiais para fazer atualizações de itens na Fábrica Garroca.");
        enTips.Add("Subindo de nível você ganha pontos de habilidades.");
        enTips.Add("Você pode redefinir os pontos de maestria.");
        enTips.Add("Você só pode desmanchar equipamentos melhorados.");
        enTips.Add("Você pode desmanchar equipamentos melhorados para obter materiais de melhorias.");
        enTips.Add("Você pode obter um dos fragmentos da Boneca Ruiva, com um NPC que fica no Mercado Kandar.");
        enTips.Add("O Ajudante Kevin tem um dos fragmentos da Boneca Ruiva.");
        enTips.Add("Complete o jogo em qualquer dificuldade para desbloquear o Desafio Extra.");
        enTips.Add("Portas especiais precisam de habilidades com diferentes níveis de dano para serem quebradas.");
        enTips.Add("A Maestria Verde permite atacar inimigos fantasmas.");
        enTips.Add("Passiva-Última Esquiva- permite que você use uma esquiva especial.");
        enTips.Add("Passiva -Aceleração- aumenta sua velocidade de movimento.");
        enTips.Add("O conjunto da Boneca Ruiva aumentará muito o dano do fantasma.");
        enTips.Add("Você pode receber recompensas quando obter conquistas.");
        enTips.Add("A Espada Sagrada, Cyprut aplica efeito de paralisia e invoca um relâmpago que causa 300% de dano nos inimigos.");
        enTips.Add("Equipando a Mochila a Jato + Passiva Jato de Ar permite que você se esquive no ar.");
        enTips.Add("A Lâmina Fantasma está na casa de madeira em Blytheken.");
        enTips.Add("A Relíquia de Alice, o amor inacabado de Blytheken.");
        enTips.Add("Poção que remove o envenenamento causado por zumbis cristalizados e Homens Bioquímicos Enfurecidos.");
        enTips.Add("Complete as missões principais para desbloquear o teletransporte no mapa.");
        enTips.Add("Um dos Fragmentos da Boneca Ruiva está na Fortaleza dos Rifles Cinzentos.");
        enTips.Add("Complete os desafios na Arena para obter a arma - Tirano.");
        enTips.Add("O Caçador Selvagem do Mercado Kandar tem a senha do deposito que fica no Deserto do Desespero.");
        enTips.Add("O Pó Oculto de Magnetismo permite que você fique invencível por 2 segundos.");
        enTips.Add("Faça a combinação certa que está na placa de madeira para conseguir desbloquear o caminho.");
        enTips.Add("Pressione U no menu do Mapa para teletransportar para outros locais da fortaleza.");
        enTips.Add("Coloque um item no Atalho Rápido para que você possa usá-lo rapidamente.");
        enTips.Add("Você só pode causar dano nas Irmãs Prisma quando elas estiverem juntas.");
        enTips.Add("Derrote o Sweeper no Deserto do Desespero e você pode ganhar as botas energizadas.");
        enTips.Add("Dependendo do tempo, você pode obter outras roupas quando voltar para a aeronave que caiu.");
        enTips.Add("Você pode obter materiais de melhorias quando desmanchar equipamentos não-melhorados.");
        enTips.Add("Existem anotações de mineradores no Veio do Deserto e no Mercado Kandar.");
        enTips.Add("Você pode obter itens de alta qualidade nos locais de nível superior.");
        enTips.Add("Você pode obter a senha para o tesouro de Alice na Fábrica Garroca.");
        enTips.Add("A senha da Organização dos Rifles Cinzentos está nas anotações do minerador.");
        enTips.Add("A senha da Sala Secreta Subterrânea está no Selo de Sacrifício.");
        enTips.Add("A senha da casa de madeira em Blytheken está no arquivo do Kevin.");
        enTips.Add("A senha do laboratório da Fortaleza dos Rifles Cinzentos está no arquivo de análise dos cristais.");
        

        // GetCutImage reads Count at call time, so a path added here can be chosen with no other
        // change.
        cutImages.Add("Prefabs/Cut/CutImage1");
        cutImages.Add("Prefabs/Cut/CutImage2");
        cutImages.Add("Prefabs/Cut/CutImage3");
    }

    public static string GetCutImage()
    {
        // Next's upper bound is exclusive: with three paths the index is 0, 1 or 2, never out of
        // range.
        var index = Random.Next(0, cutImages.Count);
        return cutImages[index];
    }

    public static string GetCutTip()
    {
        // Exact, case-sensitive comparison; a value such as "ch" falls through to the Portuguese
        // list.
        if (LGame.CurrentLanguage == "CH")
        {
            // With 43 tips, Next(0, 43) yields an index from 0 to 42.
            int index = Random.Next(0, chTips.Count);

            return chTips[index];
        }
        else
        {
            int index = Random.Next(0, enTips.Count);

            return enTips[index];
        }
    }
}
