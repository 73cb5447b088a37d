var RootDir='';
function $(id) { return document.getElementById(id); }
function cleardiv(el) { el.style.display = 'none'; }
function ajaxPost(url, data, cb) { var x = new XMLHttpRequest(); x.open('POST', url, true); x.setRequestHeader('Content-Type', 'application/x-www-form-urlencoded'); x.onreadystatechange = function () { if (x.readyState == 4) cb(x.responseText); }; x.send(data); }
function fillSelect(sel, text) { sel.options.length = 0; var rows = text.split('|'); for (var i = 0; i < rows.length; i++) { var p = rows[i].split(','); if (p.length > 1) sel.options.add(new Option(p[1], p[0])); } }
function Confirm(el, html, title, fn) { if (confirm(html.replace(/<[^>]*>/g, " "))) fn(); }
function AddFriend(uid, name, pic, li) { if (confirm('加 ' + name + ' 为好友？')) ajaxPost(RootDir + '/Inc/Ajax/friend.aspx', 'Option=ApplyFrd&FriendID=' + uid, function (t) { var el = $(li); if (t == '1' && el) el.innerHTML = '已发送好友请求'; else alert(t == '1' ? '已发送好友请求' : '好友请求未能发送'); }); }
function AddFrd(uid, name, pic, cb) { if (confirm('加 ' + name + ' 为好友？')) ajaxPost(RootDir + '/Inc/Ajax/friend.aspx', 'Option=ApplyFrd&FriendID=' + uid, function (t) { if (t == '1') eval(cb); else alert('好友请求未能发送'); }); }
function FillCity(pr, city, cities, cur) { city.options.length = 1; for (var i = 0; i < cities.length; i++) if (cities[i][0] == pr.value) city.options.add(new Option(cities[i][2], cities[i][1], false, cities[i][1] == cur)); }
function SearchPeople(p) { var v = function (id) { return $(p + id) ? $(p + id).value : ''; }; location.href = RootDir + '/home/search/index.aspx?namekey=' + encodeURIComponent(v('namekey')) + '&pr=' + v('pr') + '&City=' + v('City') + '&Begin=' + v('selBegin') + '&End=' + v('selEnd') + '&Sex=' + v('Sex') + '&TX=' + ($(p + 'CheTX').checked ? 1 : 0); return false; }
function closediv(el) { el.style.display = 'none'; }
function loadDiv(id, url) { ajaxPost(url, '', function (t) { var d = $(id); d.innerHTML = t; d.style.display = ''; }); }
function showPointHistory(page, s, e) { loadDiv('div_pointhisty', RootDir + '/Inc/Ajax/showPoint.aspx?type=s&page=' + page + '&sTime=' + encodeURIComponent(s) + '&eTime=' + encodeURIComponent(e)); }
function CleardynSave(uid, btn) { loadDiv('div_closedyn', RootDir + '/Inc/Ajax/index/dynSet.aspx?a=save&uid=' + uid); }
function addok(uid) { $('add_as_friend').parentNode.innerHTML = '等待好友验证'; }
function Greet(uid, name, pic) { ajaxPost(RootDir + '/Inc/Ajax/friend.aspx', 'Option=Greet&FriendID=' + uid, function (t) { alert(t == '1' ? '已向 ' + name + ' 打招呼' : '打招呼失败'); }); }
function DelFriend(uid) { if (confirm('确定要删除该好友吗？')) ajaxPost(RootDir + '/Inc/Ajax/friend.aspx', 'Option=Delete&FriendID=' + uid, function (t) { if (t == '1') location.reload(); else alert('删除好友失败'); }); }
function saveValue(id) { loadDiv('li_list_' + id, RootDir + '/Inc/Ajax/friend/changeclass.aspx?a=save&id=' + id + '&cname=' + encodeURIComponent($('input_Name_' + id).value)); }
function mailto(uid) { location.href = RootDir + '/home/mail/to.aspx?userid=' + uid; }
function unlogin() { alert('请先登录！'); }
function postblog() { return true; }
function ShowShareDiv(type, id, title, url, desc, uid) { loadDiv('sharediv', RootDir + '/Inc/Ajax/ShareCommonality_frame.aspx?type=' + type + '&Id=' + id + '&title=' + encodeURIComponent(title) + '&url=' + encodeURIComponent(url) + '&content=' + encodeURIComponent(desc) + '&linkUserID=' + uid); }
function DelShareID(id, uid) { ajaxPost(RootDir + '/user/share/index.aspx?action=del&Id=' + id, '', function (t) { if (t == '成功！') cleardiv($('share_' + id)); else alert('删除失败'); }); }
function showCommentContent(id) { loadDiv('sharecomment_' + id, RootDir + '/user/share/showCommentForm.aspx?sh=1&Id=' + id); loadDiv('shareform_' + id, RootDir + '/user/share/showCommentForm.aspx?Id=' + id); }
function postComment(id) { var c = $('showContent' + id); loadDiv('sharecomment_' + id, RootDir + '/user/share/showCommentForm.aspx?action=Post&Id=' + id + '&ContentDesc=' + encodeURIComponent(c.value)); c.value = ''; }
function closeComment(id) { cleardiv($('sharecomment_' + id)); cleardiv($('shareform_' + id)); }
function DelShareCommtent(cid, id) { ajaxPost(RootDir + '/user/share/showCommentForm.aspx?action=Del&Id=' + cid, '', function () { loadDiv('sharecomment_' + id, RootDir + '/user/share/showCommentForm.aspx?sh=1&Id=' + id); }); }
function changemood(uid) { loadDiv('myNewMood', RootDir + '/Inc/Ajax/mood/edit.aspx?uid=' + uid); }
function editMoodNewPost() { loadDiv('myNewMood', RootDir + '/Inc/Ajax/mood/edit.aspx?a=edit&content=' + encodeURIComponent($('editMood_index').value)); }
function editreset() { loadDiv('myNewMood', RootDir + '/Inc/Ajax/mood/edit.aspx?a=get'); }
function showface(id, input, n) { var f = prompt('表情编号', '1'); if (f) $(input).value += '[em:' + f + ']'; }
function saveMiniContent(mid, n) { ajaxPost(RootDir + '/Inc/Ajax/MiniComment.aspx?action=Save&mid=' + mid + '&content=' + encodeURIComponent($('conent_' + mid).value), '', function () { loadDiv('re_' + mid, RootDir + '/Inc/Ajax/MiniComment.aspx?action=show&mid=' + mid); }); }
function delMiniComment(uid, bid, mid, n) { ajaxPost(RootDir + '/Inc/Ajax/MiniComment.aspx?action=Del&mid=' + mid + '&uid=' + uid + '&bid=' + bid, '', function () { loadDiv('re_' + mid, RootDir + '/Inc/Ajax/MiniComment.aspx?action=show&mid=' + mid); }); }
function showCommentJS(id, div, n) { loadDiv(div, RootDir + '/Inc/Ajax/CommentIndex.aspx?type=mini&id=' + id + '&cid=' + div.substr(5)); }
function saveDataComment(uid, type, id, input, commentid, n, div) { ajaxPost(RootDir + '/Inc/Ajax/CommentIndex.aspx?action=add&type=' + type + '&id=' + id + '&commentid=' + commentid + '&content=' + encodeURIComponent($(input).value), '', function () { loadDiv(div, RootDir + '/Inc/Ajax/CommentIndex.aspx?type=' + type + '&id=' + id + '&cid=' + div.substr(5)); }); }
function deleteComment(uid, type, cid, div, mid, c) { ajaxPost(RootDir + '/Inc/Ajax/CommentIndex.aspx?action=del&type=' + type + '&id=' + cid, '', function () { loadDiv(div, RootDir + '/Inc/Ajax/CommentIndex.aspx?type=' + type + '&id=' + mid + '&cid=' + c); }); }
function delbook(id, recid) { ajaxPost(RootDir + '/Inc/Ajax/index/gbook.aspx?a=del&id=' + id, '', function (t) { if (t == 'succ') cleardiv($('book_li_' + id)); else alert('删除失败'); }); }
function replaybook(id, sendid, recid) { loadDiv('repay_book_' + id, RootDir + '/Inc/Ajax/index/gbook.aspx?pid=' + id + '&sendid=' + sendid + '&recid=' + recid); }
function sendreplybook(recid, sendid, pid) { $('sendstate_' + pid).style.display = ''; ajaxPost(RootDir + '/Inc/Ajax/index/gbook.aspx?a=save&recid=' + sendid + '&pid=' + pid + '&content=' + encodeURIComponent($('repcontent_' + pid).value), '', function (t) { if (t == 'succ') replaybook(pid, sendid, recid); else $('sendstate_' + pid).innerHTML = t; }); }
function delvreply(id) { ajaxPost(RootDir + '/Inc/Ajax/vote/vote.aspx?t=delreply&id=' + id, '', function () { cleardiv($('sapnreply_' + id)); }); }
function showgiftcontent(id) { var d = $('gift_idwindow_' + id); if (!d) { d = document.body.appendChild(document.createElement('div')); d.id = 'gift_idwindow_' + id; } loadDiv(d.id, RootDir + '/Inc/Ajax/gift/getinfo.aspx?t=1&r=' + id); }
function LockIt(id) { location.href = 'index.aspx?isLock=1&ID=' + id; }
function UnLockIt(id) { location.href = 'index.aspx?isLock=0&ID=' + id; }
